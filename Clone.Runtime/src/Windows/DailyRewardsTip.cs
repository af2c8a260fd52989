/*
 * Shows a short-lived award preview in the top window layer each time the model reports a
 * completed task. Install subscribes Show to TaskCompleted once. Show destroys any tip still held
 * in sCurrent, builds a new one with CreateIn and starts AutoHide. The tip's claim button sends
 * the claim, opens the award window on success and destroys the tip; otherwise AutoHide removes it
 * after ShowSeconds of real time.
 */
using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Engagement;
using Clone.Core.App.Numbers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;

namespace Clone.Runtime.Windows
{
    /// Post-task award preview.
    ///
    ///   root bar   yxn_img_brwbg   → 313.44x79
    ///
    /// The texts are rebuilt from the task data, not hard-coded per task.
    public sealed class DailyRewardsTip : MonoBehaviour
    {
        public const float ShowSeconds = 8f;

        // ---- hook ----------------------------------------------------------

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Install()
        {
            // The flag keeps Show from being added to TaskCompleted more than once.
            if (sInstalled) return;
            sInstalled = true;
            DailyRewardsData.Model.TaskCompleted += Show;
        }

        public static void Show(DailyTask task)
        {
            var ws = WindowSystem.Current;
            // Nothing is shown without a window system, a task, or a registered
            // DailyRewardsWindow.
            if (ws == null || task == null || !WindowRegistry.Has("DailyRewardsWindow")) return;
            // Only one tip is alive at a time, so a newer completed task replaces the older tip.
            if (sCurrent != null) Destroy(sCurrent.gameObject);
            sCurrent = CreateIn(ws.Layer(Clone.Core.App.Windows.EWindowType.Top), task);
            CloneRunner.Run(sCurrent.AutoHide());
        }

        // ---- UI ------------------------------------------------------------

        public static DailyRewardsTip CreateIn(RectTransform parent, DailyTask task)
        {
            var go = new GameObject("DailyRewardsTip", typeof(RectTransform));
            var rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            // Anchored at the parent's top centre and placed 90 below its top edge.
            rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 1f);
            rt.sizeDelta = new Vector2(313.44f, 79f);
            rt.anchoredPosition = new Vector2(0f, -90f);

            var canvas = go.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            // An overriding canvas at sort order 31000 draws above canvases with a lower order,
            // and its own raycaster lets the claim button receive clicks.
            canvas.sortingOrder = SortOrder;
            go.AddComponent<GraphicRaycaster>();

            var tip = go.AddComponent<DailyRewardsTip>();
            tip.Build(rt, task);
            return tip;
        }

        private TMP_Text mPrize;
        private DailyTask mTask;

        private void Build(RectTransform rt, DailyTask task)
        {
            mTask = task;
            var font = FindFont();
            // Without a session, the award is scaled by 1.
            long goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L;
            DailyRewardsUi.Pic(rt, "Root", "yxn_img_brwbg",
                               0f, 0f, 313.44f, 79f, Color.white, sliced: true, raycast: false);

            DailyRewardsUi.Pic(rt, "Icon", "props_0", 14f, 36f, 26f, 26f);
            DailyRewardsUi.Label(rt, "Done", "المهمة اكتملت",
                                 48f, 8f, 150f, 24f, 18f, Color.white,
                                 TMPro.TextAlignmentOptions.Left, font, wrap: false);

            // The prize text passes AwardRaw through GetDisplayJQ with the gold scale, then
            // formats the result with GetCommaString.
            mPrize = DailyRewardsUi.Label(rt, "Prize",
                                          "الجائزة: " + NumberUtil.GetCommaString(
                                              NumberUtil.GetDisplayJQ(task.AwardRaw, goldScale)),
                                          48f, 36f, 150f, 24f, 17f,
                                          DailyRewardsUi.Gold,
                                          TMPro.TextAlignmentOptions.Left, font, wrap: false);

            DailyRewardsUi.Btn(rt, "Claim", "ty_btn_lq", "استلام",
                               176f, 17f, 126f, 44f, 18f, font, OnClaim,
                               labelDy: ButtonLabelDy);
        }

        private static TMP_FontAsset FindFont()
        {
            var open = FindObjectOfType<DailyRewardsWindow>(true);
            if (open != null && open.font != null) return open.font;
            foreach (var t in FindObjectsOfType<TMP_Text>(true))
                if (t.font != null) return t.font;
            return null;
        }

        private void OnClaim()
        {
            // While a claim is in progress, the tap is ignored and the tip stays open.
            if (DailyRewardsData.Busy) return;
            DailyClaimResult result;
            string error;
            if (DailyRewardsData.Claim("task", mTask.TaskId, out result, out error))
            {
                // The award window opens only when the result says it shows an award; its ids and
                // counts come from AwardItems.
                if (result.ShowsAward)
                {
                    result.AwardItems(out long[] ids, out long[] nums);
                    GetAwardWindow.ShowAsync(win =>
                        win.SetInfo(ids, nums, null, 0), result.AwardRaw);
                }
            }
            else if (error != null) WindowApi.ShowTips(error, 2f, false);
            // The tip is destroyed after every attempted claim, whether it succeeded or not.
            Destroy(gameObject);
        }

        private IEnumerator AutoHide()
        {
            // A realtime wait, so the timer is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(ShowSeconds);
            // Skips the destroy when the tip is already gone through a claim or a newer tip.
            if (this != null) Destroy(gameObject);
        }

        private const int SortOrder = 31000;
        private const float ButtonLabelDy = 3f;
        private static DailyRewardsTip sCurrent;
        private static bool sInstalled;
    }
}
