using TMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of ActivityToggle.lua: one tab in the side bar. What runs is the click, which
    /// jumps to the tab's page, and SetInfo / Select / SetRedDot.</summary>
    [PortOf("ActivityToggle.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ActivityToggle : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private GameObject mObjSelected, mObjUnSelected, mImgRedDot;
        private RTLTMPro.RTLTextMeshPro mTxtName, mTxtSelected;
        private int mId;
        private bool mSubbed;

        public int Id => mId;
        /// <summary>
        /// Selection is read back from the selected object's own active state.
        /// </summary>
        public bool Selected => mObjSelected != null && mObjSelected.activeSelf;
        public bool RedDot => mImgRedDot != null && mImgRedDot.activeSelf;
        public string Title => mTxtName != null ? mTxtName.OriginalText : "";

        private void EnsureInit()
        {
            // Binding happens once; SetInfo, Select and SetRedDot call this, so they work before
            // Awake.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mObjSelected = mHost!.Go("objSelected");
            mObjUnSelected = mHost.Go("objUnSelected");
            mImgRedDot = mHost.Go("imgRedDot");
            mTxtName = mHost.Obj<RTLTMPro.RTLTextMeshPro>("txtName");
            mTxtSelected = mHost.Obj<RTLTMPro.RTLTextMeshPro>("txtSelected");
        }

        private void Awake() => EnsureInit();

        private void OnEnable()
        {
            if (mSubbed)
                return;
            ActivityData.Calendar.RefreshRedDotEvent.AddLuaCB(SetRedDot);
            mSubbed = true;
        }

        private void OnDisable()
        {
            if (mSubbed)
            {
                ActivityData.Calendar.RefreshRedDotEvent.RemoveLuaCB(SetRedDot);
                mSubbed = false;
            }
        }

        public void SetInfo(int id)
        {
            EnsureInit();
            mId = id;
            var act = ActivityData.Calendar.GetActivity(id);
            if (act == null) return;
            // A missing text leaves the title blank, never stops the rest.
            if (mTxtName != null) mTxtName.text = act.ActivityNameAr;
            if (mTxtSelected != null) mTxtSelected.text = act.ActivityNameAr;
            // A null id refreshes only the dot and leaves the selection untouched.
            SetRedDot(null);
        }

        public void Select(bool bSelect)
        {
            EnsureInit();
            if (mObjSelected != null) mObjSelected.SetActive(bSelect);
            if (mObjUnSelected != null) mObjUnSelected.SetActive(!bSelect);
        }

        /// <summary>The red dot follows this tab's activity; when an id is given, the tab is
        /// selected if it is that id and unselected otherwise.</summary>
        public void SetRedDot(int? id)
        {
            EnsureInit();
            // The dot follows the stored id, not the id passed in.
            bool show = ActivityData.Calendar.GetActivityRedDotStateById(mId);
            if (mImgRedDot != null) mImgRedDot.SetActive(show);
            if (id == null) return;
            Select(mId == id.Value);
        }

        public void OnButtonClick(string clicked, LuaHost? target)
        {
            if (clicked == "OnClick")
            {
                ActivityData.Calendar.JumpToPagePage(mId);
                return;
            }
            Toast.NotInCloneYet(clicked);
        }
    }
}
