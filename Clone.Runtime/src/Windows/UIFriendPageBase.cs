using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Shared helpers of the friend tabs: wait/no-data views, scroll-position memory
    ///   and LoadMoreGetCell-style pagination.</summary>
    [RequireComponent(typeof(LuaHost))]
    public abstract class UIFriendPageBase : MonoBehaviour
    {
        private ScrollRect mWatched;

        /// <summary>
        /// Looked up on every access, so no cached host reference can go stale.
        /// </summary>
        protected LuaHost Host => LuaHost.Of(this);

        // Lua SetWaitView(isWait): show goWait; hide the children while loading, show them when loaded.
        protected void SetWaitView(bool isWait)
        {
            // Every direct child is toggled first, so goWait, set after them, follows the flag even
            // when it is a child.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(!isWait);
            }
            Host.Go("goWait")?.SetActive(isWait);
        }

        /// <summary>Lua SetHaveDataView(osaView, noDataObj, haveData) — show list XOR empty-state.</summary>
        protected void SetHaveDataView(CloneListView osa, GameObject noData, bool isHaveData)
        {
            if (osa != null) osa.gameObject.SetActive(isHaveData);
            if (noData != null) noData.SetActive(!isHaveData);
        }

        /// <summary>Lua RecordScrollPosAndDoAction: keep scroll position across refill. Filling
        /// resets the content, so the old y is restored and clamped to the new max.</summary>
        protected static void FillKeepScroll(CloneListView osa, int count, Action<GameObject, int> bind)
        {
            if (osa == null) return;
            // The content position is saved before Fill because filling resets it.
            var y = osa.content != null ? osa.content.anchoredPosition : Vector2.zero;
            osa.Fill(count, bind);
            if (osa.content != null)
            {
                var vp = osa.viewport != null ? osa.viewport : (RectTransform)osa.transform;
                // maxY is never negative: with 300 content and 500 viewport it is 0, so a short
                // list snaps to the top.
                var maxY = Mathf.Max(0f, osa.content.rect.height - vp.rect.height);
                osa.content.anchoredPosition = new Vector2(0f, Mathf.Clamp(y.y, 0f, maxY));
            }
        }

        /// <summary>tail-poll: true when the last visible row is within 4 of the end.</summary>
        protected static bool LastVisibleNearEnd(CloneListView osa)
        {
            if (osa == null || osa.content == null || osa.Count == 0) return false;
            var vp = osa.viewport != null ? osa.viewport : (RectTransform)osa.transform;
            var bottom = osa.content.anchoredPosition.y + vp.rect.height;
            var last = -1;
            for (var i = 0; i < osa.Count; i++)
            {
                var rt = osa.Items[i] != null ? (RectTransform)osa.Items[i].transform : null;
                // Rows are positioned downward with negative y, so -y is the distance from the
                // top; the last row starting above the viewport bottom counts as visible.
                if (rt != null && -rt.anchoredPosition.y < bottom) last = i;
            }
            // Near the end means at most 4 rows after the last visible one; with 20 rows, a last
            // visible index of 16 qualifies.
            return last >= 0 && osa.Count - last <= 4;
        }

        /// <summary>LoadMoreGetCell analogue: fire when the list scrolls. Listens once per scroll rect.</summary>
        protected void WatchScroll(CloneListView osa, Action onScroll)
        {
            var scroll = osa != null ? osa.GetComponent<ScrollRect>() : null;
            // Only the most recent scroll rect is remembered; watching a different one replaces
            // mWatched, but the earlier listener stays attached.
            if (scroll == null || scroll == mWatched) return;
            mWatched = scroll;
            // The listener is never removed, so it checks the component is alive and enabled
            // before calling back.
            scroll.onValueChanged.AddListener(_ => { if (this != null && isActiveAndEnabled) onScroll(); });
        }

        /// <summary>Lua UIFriendPageBase.IsDataEnoughToFillScreen — content height ≥ viewport height?</summary>
        protected static bool IsDataEnoughToFillScreen(CloneListView osa)
        {
            // Returning true here stops callers from requesting more pages for a list that is not
            // built yet.
            if (osa == null || osa.content == null) return true;     // not visible yet — don't trip over it
            var vp = osa.viewport != null ? osa.viewport : (RectTransform)osa.transform;
            return osa.content.rect.height >= vp.rect.height;
        }
    }
}
