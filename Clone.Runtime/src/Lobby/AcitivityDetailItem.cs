/*
 * Shows one calendar activity as a picture and follows its link when clicked. SetInfo looks up the
 * activity by id, keeps the id and puts the activity's icon into the "image" RawImage only when a
 * texture loads. A click that OnButtonClick routes to BtnClick looks the activity up again by the
 * kept id. If it passes its state check, BtnClick follows its link room type.
 */
using Clone.Core.App.Activity;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of AcitivityDetailItem.lua: one calendar page, as an image plus a link.</summary>
    [PortOf("AcitivityDetailItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class AcitivityDetailItem : MonoBehaviour, IClickHandler
    {
        private int mActivityId;

        public int ActivityId => mActivityId;

        /// <summary>Whether the picture was there to show.</summary>
        public bool ImageShown { get; private set; }

        public void SetInfo(int id)
        {
            var act = ActivityData.Calendar.GetActivity(id);
            if (act == null)
                return;
            var raw = LuaHost.Of(this).Go("image")?.GetComponent<RawImage>();
            // The id is kept even when the image or url checks below return early, so a click
            // still reaches this activity.
            mActivityId = id;

            if (raw == null)
                return;

            if (string.IsNullOrEmpty(act.IconUrl))
                return;

            // Hidden before loading, so a failed load leaves any earlier texture out of view.
            raw.enabled = false;
            var tex = CdnImage.Load(act.IconUrl);
            ImageShown = tex != null;
            if (tex == null)
            {
                Debug.LogWarning("[Clone lobby] 078 activity picture: no saved copy of " + act.IconUrl);
                return;
            }
            raw.texture = tex;
            raw.enabled = true;
        }

        private void BtnClick()
        {
            var act = ActivityData.Calendar.GetActivity(mActivityId);
            // An activity gone from the calendar, or one that fails its state check, makes the
            // click do nothing.
            if (act == null || !act.CheckActivityState())
                return;
            int link = act.LinkRoomType;
            if (link > 0)
            {
                // A 2101 link goes the QuickEnter way: straight into the Zeus slot scene.
                if (link == 2101)
                {
                    CloneApp.Note("078 activity -> QuickEnter(2101) -> 172 ZeusSlotScene");
                    SceneFlow.LoadOlympus();
                    return;
                }
                Toast.NotInCloneYet("QuickEnter(" + link + ")");
                return;
            }
            Toast.NotInCloneYet("activity link " + link);
        }

        /// <summary>
        /// Only the "BtnClick" name acts; any other clicked name shows a toast naming it.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost? target)
        {
            if (clicked == "BtnClick") { BtnClick(); return; }
            Toast.NotInCloneYet(clicked);
        }
    }
}
