using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Numbers;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of ActivityTabMgr.lua: lays out one ActivityToggle per calendar entry and keeps
    /// the pane scrolled so the selected tab stays in view.</summary>
    [PortOf("ActivityTabMgr.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ActivityTabMgr : MonoBehaviour
    {
        public const float TabHeight = 88f;
        private const float MoveSeconds = 0.3f;
        /// <summary>
        /// The ease id handed to CloneDOTweenAnimation.Ease for both tweens.
        /// </summary>
        private const int DefaultEaseOutQuad = 6;

        private LuaHost mHost;
        private readonly List<GameObject> mItems = new();
        // The order of the last tab the bar was moved for; null until the first move.
        private int? mIndex;
        private Coroutine mScrollTweener;

        private void EnsureInit()
        {
            if (mHost == null) mHost = LuaHost.Of(this);
        }

        public IReadOnlyList<GameObject> Items => mItems;

        private RectTransform Container { get { EnsureInit(); return mHost!.Obj<RectTransform>("objTaskContainer"); } }
        private RectTransform ScrollRt { get { EnsureInit(); return mHost!.Obj<RectTransform>("objScroll"); } }
        private ScrollRect Scroll { get { EnsureInit(); return mHost!.Obj<ScrollRect>("scroll"); } }

        private bool mSubbed;

        /// <summary>
        /// The flag keeps a second enable from adding the same callback twice.
        /// </summary>
        private void OnEnable()
        {
            if (mSubbed)
                return;
            ActivityData.Calendar.RefreshRedDotEvent.AddLuaCB(UpdateTabBarPos);
            mSubbed = true;
        }

        private void OnDisable()
        {
            SaveToPool();
            if (mSubbed)
            {
                ActivityData.Calendar.RefreshRedDotEvent.RemoveLuaCB(UpdateTabBarPos);
                mSubbed = false;
            }
            // A disable is a fresh start.
            mIndex = null;
            // Unity stops a behaviour's coroutines on disable, so only the handle is dropped here.
            mScrollTweener = null;
        }

        private void SaveToPool()
        {
            foreach (var o in mItems)
                if (o != null) Object.Destroy(o);
            mItems.Clear();
        }

        /// <summary>InitTheItem: the single-item form, for when only one calendar entry is shown.</summary>
        public void InitTheItem(int activityId)
        {
            SaveToPool();
            Add(activityId);
        }

        public void InitItems()
        {
            SaveToPool();
            foreach (int id in ActivityData.Calendar.OrderList)
                Add(id);
        }

        private void Add(int id)
        {
            var parent = Container;
            if (parent == null) return;
            var go = WindowRegistry.Spawn("objToggle", parent);
            if (go == null)
            {
                Debug.LogWarning("[Clone lobby] 078: objToggle prefab not imported");
                return;
            }
            go.SetActive(true);
            mItems.Add(go);
            go.GetComponent<ActivityToggle>()?.SetInfo(id);
        }

        /// <summary>UpdateTabBarPos: when the bar is outside the window around the last selected tab,
        /// scroll to the selected tab's normalized position; otherwise move the container one tab up
        /// or down towards the selection.</summary>
        public void UpdateTabBarPos(int? activityId)
        {
            // The tweener owns the container's y until it finishes; a new decision must take over
            // from wherever it is.
            if (mScrollTweener != null)
            {
                StopCoroutine(mScrollTweener);
                mScrollTweener = null;
            }
            var scroll = Scroll;
            if (scroll != null)
                scroll.StopMovement();
            // A null id is looked up as id 0.
            int order = ActivityData.Calendar.GetActivityOrder(activityId ?? 0);
            int lastTab = ActivityData.Calendar.OrderList.Count - 1;
            bool inWindow = true;
            var container = Container;
            float posY = container != null ? container.localPosition.y : 0f;
            if (mIndex == null)
            {
                inWindow = false;
            }
            else
            {
                float bottom = mIndex.Value * TabHeight;
                // The window top is five tabs above, clamped to the list.
                float top = Mathf.Min(mIndex.Value - 5, lastTab) * TabHeight + 5;
                // A negative y counts as 0 when tested against the window.
                float y = Mathf.Max(posY, 0);
                if (y < top || y > bottom)
                    inWindow = false;
            }
            if (!inWindow)
            {
                // The first tab maps to 1, the top of the scroll, and the last to 0. With 11 tabs,
                // order 3 gives 1 - 0.3 = 0.7. A single tab avoids dividing by zero.
                double pos = lastTab == 0 ? 0 : NumberUtil.FloorRound(1 - (double)order / lastTab, 1);
                mScrollTweener = StartCoroutine(TweenNormalized(scroll!, (float)pos));
                mIndex = order;
                return;
            }
            // Inside the window with the same tab selected, nothing moves.
            if (order == mIndex) return;
            float containerHeight = container != null && ScrollRt != null
                ? container.rect.height - ScrollRt.rect.height : 0f;
            // The container moves one tab height per call, however far away the selected tab is.
            float to = order > mIndex ? posY + TabHeight : posY - TabHeight;
            mIndex = order;
            // The target is clamped between 0 and the overflow height, so it never scrolls past
            // either end.
            to = (float)NumberUtil.FloorRound(Mathf.Max(Mathf.Min(to, containerHeight), 0f), 1);
            mScrollTweener = StartCoroutine(TweenLocalY(container, to));
            if (scroll != null) scroll.StopMovement();
        }

        /// <summary>The vertical normalized position eased out over MoveSeconds.</summary>
        private IEnumerator TweenNormalized(ScrollRect scroll, float to)
        {
            if (scroll == null) yield break;
            float from = scroll.verticalNormalizedPosition;
            double t = 0;
            // Time runs in double, and the last step is clamped to 1, so the final frame lands on
            // the target.
            while (t < MoveSeconds)
            {
                yield return null;
                t += Time.deltaTime;
                float time = Mathf.Clamp01((float)(t / MoveSeconds));
                scroll.verticalNormalizedPosition = Mathf.LerpUnclamped(from, to,
                    CloneDOTweenAnimation.Ease(DefaultEaseOutQuad, time));
            }
            // The handle is cleared only on a natural finish; UpdateTabBarPos clears it itself
            // when it stops the tween.
            mScrollTweener = null;
        }

        /// <summary>The container's local y eased out to the target over MoveSeconds, set on every
        /// frame.</summary>
        private IEnumerator TweenLocalY(RectTransform container, float to)
        {
            if (container == null) yield break;
            float from = container.localPosition.y;
            double t = 0;
            while (t < MoveSeconds)
            {
                yield return null;
                t += Time.deltaTime;
                float time = Mathf.Clamp01((float)(t / MoveSeconds));
                var p = container.localPosition;
                p.y = Mathf.LerpUnclamped(from, to, CloneDOTweenAnimation.Ease(DefaultEaseOutQuad, time));
                container.localPosition = p;
            }
            mScrollTweener = null;
        }
    }
}
