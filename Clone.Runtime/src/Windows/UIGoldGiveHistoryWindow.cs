/*
 * Shows the user's own giving history. On enable it shows the wait indicator and asks the shared
 * history manager to pull. When the manager reports success, the window hides the wait indicator
 * and either fills the list view or shows the empty view. Show opens the window through the window
 * system, or shows a notice and returns false when there is no window system or the window is not
 * registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Clone.Core.App.GoldGive;

namespace Clone.Runtime.Windows
{
    // The gold/present give panel's history page: the sender's own
    // giving history, pulled from the shared history manager and
    // shown in the list view. Port of UIGoldGiveHistoryWindow.lua.
    [PortOf("UIGoldGiveHistoryWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveHistoryWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIGoldGiveHistoryWindow";

        private CloneListView osa;
        private GameObject goNoData;
        private bool mInit;
        // The event subscription is balanced so repeated OnEnable ticks
        // cannot stack AddLuaCB delegates.
        private bool mSubbed;

        // Visible row count for tests: 0 while the list view is hidden.
        public int RowCount
        {
            get
            {
                EnsureInit();
                // Reports 0 whenever the list is hidden, which covers both the waiting and the
                // empty states.
                return osa != null && osa.gameObject.activeInHierarchy ? osa.Count : 0;
            }
        }

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            osa = host.Obj<CloneListView>("osa");
            goNoData = host.Go("goNoData");
        }

        public static bool Show()
        {
            var windows = WindowSystem.Current;
            if (windows == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("104 UIGoldGiveHistoryWindow");
                return false;
            }
            windows.UI.ShowWindow(WindowName);
            return true;
        }

        private void OnEnable()
        {
            EnsureInit();
            SubEvent(true);
            // The handler is added before Pull is called, so a result raised during the call still
            // reaches OnGet.
            SetWaitView(true);
            DataCenterGoldGive.Get().mgrHistory.Pull();
        }

        private void OnDisable()
        {
            SubEvent(false);
        }

        private void SubEvent(bool sub)
        {
            var mgrHistory = DataCenterGoldGive.Get().mgrHistory;
            if (sub && !mSubbed)
            {
                mgrHistory.onGet.AddLuaCB(OnGet);
                mSubbed = true;
            }
            else if (!sub && mSubbed)
            {
                mgrHistory.onGet.RemoveLuaCB(OnGet);
                mSubbed = false;
            }
        }

        private void SetWaitView(bool wait, bool haveData = false)
        {
            var host = GetComponent<WindowHost>();
            var windowModel = host != null ? host.Model : null;
            if (wait)
            {
                if (windowModel != null) windowModel.ShowWait();
            }
            else
            {
                if (windowModel != null) windowModel.HideWait();
            }

            // While waiting both views are hidden; otherwise exactly one of the list and the empty
            // view is visible.
            if (osa != null) osa.gameObject.SetActive(!wait && haveData);
            if (goNoData != null) goNoData.SetActive(!wait && !haveData);
        }

        private void OnGet(bool suc, List<GoldGiveHistoryInfo> arr)
        {
            // On failure the wait state is kept, so the wait indicator stays up.
            if (this == null || !suc) return;
            var confirmed = arr.Count > 0;
            SetWaitView(false, confirmed);
            if (confirmed)
            {
                // Each row receives a 1-based index, which drives its alternating background.
                osa.Fill(arr.Count, (go, i) =>
                {
                    var item = go.GetComponent<UIGoldGiveHistoryItem>();
                    if (item != null) item.UpdateFromModel(arr[i], i + 1);
                });
            }
        }

        public void BeforeShow() { }
        public void OnShow() { }
        public void BeforeHide() { }
        public void OnHide() { }
    }
}
