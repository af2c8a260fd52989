/*
 * Shows a horizontal list of game entries. Open shows the window through WindowSystem and, in the
 * show callback, passes the entries and rule to SetInfo, which packs them into columns with
 * MoreGamePacking.Pack. OnShow calls RefreshOSA, which fills the list view with the columns in
 * reversed order and scrolls to the end. It then turns scrolling off when the content fits and
 * starts a staggered appear animation on the columns inside the viewport. mEntries starts as an
 * empty list, so a show before SetInfo fills no columns.
 */
using System.Collections.Generic;
using Clone.Core.App.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIMoreGameWindow.lua -- packs <c>SetInfo</c>'s entry
    /// list into columns and shows them in the <c>osa</c> list (UIMoreGameItem).
    /// </summary>
    [PortOf("UIMoreGameWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIMoreGameWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIMoreGameWindow";

        /// <summary>
        /// This spacing is used only when packing yields exactly two columns.
        /// </summary>
        private const float PairSpacing = 80f;
        private const float FirstDelay = 0.05f;
        private const float DelayStep = 0.1f;

        private List<int[]> mEntries = new List<int[]>();
        private CloneListView mOsa;

        /// <summary>Opens the window with the entries; without the window it only toasts and returns false.</summary>
        public static bool Open(IReadOnlyList<int> entries, string rule)
        {
            WindowSystem ui = WindowSystem.Current;
            // Returns false with a toast when there is no window system or the window is not
            // registered.
            if (ui == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("116 UIMoreGameWindow");
                return false;
            }
            ui.UI.ShowWindow(WindowName, w =>
            {
                WindowHost host = w.View as WindowHost;
                UIMoreGameWindow win = (host != null) ? host.GetComponent<UIMoreGameWindow>() : null;
                // A view that is not a WindowHost, or that lacks this component, is skipped
                // without an error.
                win?.SetInfo(entries, rule);
            });
            return true;
        }

        public void SetInfo(IReadOnlyList<int> entries, string rule = null)
        {
            mEntries = Clone.Core.App.Windows.MoreGamePacking.Pack(entries, rule);
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            RefreshOSA();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        private void RefreshOSA()
        {
            LuaHost host = LuaHost.Of(this);
            mOsa = host.Obj<CloneListView>("osa");
            if (mOsa == null) { return; }
            // The two-column check uses the packed column count, not the raw number of entries.
            if (mEntries.Count == 2)
            {
                mOsa.spacing = PairSpacing;
            }
            List<int[]> cols = Clone.Core.App.Windows.MoreGamePacking.Reverse(mEntries);
            mOsa.Fill(cols.Count, (go, i) =>
            {
                UIMoreGameItem item = go.GetComponent<UIMoreGameItem>();
                item?.SetInfo(cols[i]);
            });
            mOsa.ScrollToEnd();
            // Forces the layout so that the content and viewport rects read below reflect the new
            // fill.
            Canvas.ForceUpdateCanvases();
            ScrollRect scroll = mOsa.GetComponent<ScrollRect>();
            // Scrolling is enabled only when the content is wider than the viewport by more than
            // 0.01, so rounding noise cannot make a list that fits scrollable.
            bool down = mOsa.content != null && mOsa.viewport != null
                && mOsa.content.rect.width > mOsa.viewport.rect.width + 0.01f;
            if (scroll != null) { scroll.enabled = down; }
            // Only items whose rect lies in the viewport play their delayed appearance.
            List<UIMoreGameItem> visible = new List<UIMoreGameItem>();
            foreach (GameObject go in mOsa.Items)
            {
                if (go == null || !IntersectsViewport(go.transform as RectTransform)) { continue; }
                UIMoreGameItem it = go.GetComponent<UIMoreGameItem>();
                if (it != null) { visible.Add(it); }
            }
            for (int i = 0; i < visible.Count; i++)
            {
                // The delays count down along the visible list; with three visible items they get
                // 0.25, 0.15 and 0.05 seconds, so the last visible item appears first.
                visible[i].SetDelay(FirstDelay + (visible.Count - 1 - i) * DelayStep);
            }
        }

        private bool IntersectsViewport(RectTransform rt)
        {
            // With no rect or no viewport to compare against, the item counts as visible.
            if (rt == null || mOsa.viewport == null) { return true; }
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
            // gives the left x and index 2 the right x; edges that only touch do not count as
            // overlap.
            Vector3[] a = new Vector3[4]; Vector3[] b = new Vector3[4];
            rt.GetWorldCorners(a); mOsa.viewport.GetWorldCorners(b);
            // horizontal strip: x-interval overlap.
            return a[2].x > b[0].x && a[0].x < b[2].x;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other button only shows a toast with its own name.
            if (clicked == "OnClose") { GetComponent<WindowHost>()?.Hide(); }
            else { Toast.NotInCloneYet(clicked); }
        }
    }
}
