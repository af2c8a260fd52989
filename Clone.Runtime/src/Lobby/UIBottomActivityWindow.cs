using System;
using System.Collections;
using Clone.Core.App.Activity;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tween = Clone.Runtime.CloneDOTweenAnimation;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// Port of UIBottomActivityWindow.lua. The activity pane manager: InitWindow
    /// binds ActivityContentMgr and ActivityTabMgr, the drag on the content tweens
    /// between pages, and the calendar events keep the pages fresh. SetPage/MovePage/
    /// JumpToPage follow the page math so the index and normalized-position
    /// sequence is identical.
    /// </summary>
    [PortOf("UIBottomActivityWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBottomActivityWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        const float Up = 1f;
        const float Down = 0f;
        const float Center = 0.5f;
        const int DefaultEaseOutQuad = 6;   // DG EaseOutQuad
        /// <summary>
        /// The drag distance in pixels is scaled by Screen.height / 1386 before it is compared with
        /// triggerChangeY.
        /// </summary>
        const float TempDesignW = 1386f;    // GetScreenHeight: height/1386*screen width
        public const string WindowName = "UIBottomActivityWindow";

        LuaHost mHost;               // window host + pane controls + buttons
        ScrollRect mScroll;          // scroll = "RectTransform(t.scroll.trans)"
        ActivityContentMgr mContentMgr; // contentMgr = GetComponent<ActivityContentMgr>()
        ActivityTabMgr mTabMgr;      // tabMgr = GetComponent<ActivityTabMgr>()
        GameObject mObjDrag;         // objDrag = content.objDrag

        float mTriggerChangeY;       // drag threshold (data param)
        float mSlideTime;            // tween duration s (data param)
        int mPageIndex;              // shown page
        bool mIsOriented;            // IsOriented     = false
        bool mDragEnabled;           // DragEnabled    = false
        bool mSetPageSubbed;         // AddEventListener(SetPageEvent) done once
        bool mRefreshSubbed;         // AddEventListener(RefreshActivityEvent) done once
        /// <summary>
        /// Ensures the drag EventTrigger entries are added only once.
        /// </summary>
        bool mDragWired;             // EventTrigger added to objDrag once (Awake)

        // live scroll tween (the coroutine is owned by this window)
        float mBeginDragY;           // ScreenPosition.y captured in OnBeginDrag
        Coroutine mScrollTweener;    // the Slide coroutine
        int mSlideTarget;            // the page the running slide lands on

        /// <summary>The shown page.</summary>
        public int PageIndex => mPageIndex;

        /// <summary>The tab strip port on the prefab's tabMgr node.</summary>
        public ActivityTabMgr Tabs => mTabMgr;

        /// <summary>The content port on the prefab's contentMgr node.</summary>
        public ActivityContentMgr Content => mContentMgr;

        /// <summary>Lazy bind of the component fields once the host is live (works even
        /// if Awake has not run yet).</summary>
        void EnsureInit()
        {
            // mHost doubles as the "already bound" flag; fields that fail to bind stay null and
            // are null-checked where used.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);

            mScroll = mHost.Obj<ScrollRect>("scroll");
            mContentMgr = mHost.Port<ActivityContentMgr>("contentMgr"); // lua GetComponent
            mTabMgr = mHost.Port<ActivityTabMgr>("tabMgr");             // lua GetComponent
            mObjDrag = mHost.Go("objDrag");
            // With no objDrag node, the content container becomes the drag surface.
            if (mObjDrag == null && mContentMgr != null && mContentMgr.Container != null)
            {
                mObjDrag = mContentMgr.Container.gameObject;
            }
            mTriggerChangeY = UISpinText.NumParam(mHost, "triggerChangeY");
            mSlideTime = UISpinText.NumParam(mHost, "slideTime");
        }

        /// <summary>The drag surface: the BeginDrag/EndDrag pair, wired once.</summary>
        void Awake()
        {
            EnsureInit();
            if (!mDragWired && mObjDrag != null)
            {
                mDragWired = true;
                EventTriggerUtil.Add(mObjDrag, EventTriggerType.BeginDrag, OnBeginDrag);
                EventTriggerUtil.Add(mObjDrag, EventTriggerType.EndDrag, OnEndDrag);
            }
        }

        // ---- lifecycle ------------------------------------------------------
        public void BeforeShow() { }
        public void OnShow() { EnsureInit(); }
        public void BeforeHide() { }
        public void OnHide() { }

        /// <summary>lua InitWindow(Index, bIsOriented): bind the pane manager, then
        /// oriented-start (jump straight to that activity) or the normal list window
        /// (build the pages and show the start activity).</summary>
        public void InitWindow(int? startActivityId, bool bIsOriented)
        {
            EnsureInit();
            mIsOriented = bIsOriented;

            ActivityCalendar cal = ActivityData.Calendar;
            // The order list is rebuilt before any page index is taken from it.
            cal.UpdateOrderList();

            if (mIsOriented && startActivityId != null)
            {
                // oriented branch: set the page, bind the tabs to it, red dot; dragging stays off
                OrientedStart(startActivityId.Value);
                // Oriented mode shows a single activity, so swiping stays off.
                mDragEnabled = false;
                return;
            }

            // An oriented request without an id falls back to the list window.
            mIsOriented = false;
            mPageIndex = cal.GetActivityOrder(startActivityId ?? 0);
            // Subscribed only once; OnDisable removes it and clears the flag.
            if (!mSetPageSubbed)
            {
                cal.SetPageEvent.AddLuaCB(SetPage);
                mSetPageSubbed = true;
            }
            RefreshWindow();
            mDragEnabled = true;
        }

        void OnEnable()
        {
            // Subscribed only once per enable; OnDisable unsubscribes.
            if (!mRefreshSubbed)
            {
                ActivityData.Calendar.RefreshActivityEvent.AddLuaCB(OnRefreshActivity);
                mRefreshSubbed = true;
            }
        }

        void OnDisable()
        {
            // Completing the tween latches the target page before the window stops.
            KillScrollTweener(bComplete: true);
            if (mRefreshSubbed)
            {
                ActivityData.Calendar.RefreshActivityEvent.RemoveLuaCB(OnRefreshActivity);
                mRefreshSubbed = false;
            }
            if (mSetPageSubbed)
            {
                ActivityData.Calendar.SetPageEvent.RemoveLuaCB(SetPage);
                mSetPageSubbed = false;
            }
        }

        /// <summary>Refresh-all: resets the window.</summary>
        void OnRefreshActivity() { RefreshWindow(); }

        void Update() { ActivityData.Tick(); }

        // ---- RefreshWindow / ResetWindow -----------------------------------
        /// <summary>lua RefreshWindow(RefreshIndex): in oriented mode an index refresh
        /// only reacts when the shown page is that index; refresh-all events pass
        /// null and always reset.</summary>
        public void RefreshWindow(int? index = null)
        {
            ActivityCalendar cal = ActivityData.Calendar;
            if (mIsOriented && index != null)
            {
                // In oriented mode, only a refresh of the shown page matters; an activity that has
                // ended closes the window.
                if (mPageIndex == index.Value)
                {
                    int activityId = index.Value < cal.OrderList.Count ? cal.OrderList[index.Value] : 0;
                    if (!cal.IsActivityNowActive(activityId)) { Hide(); return; }
                }
                else
                {
                    return;
                }
            }

            if (mPageIndex < 0) mPageIndex = 0;                         // defensive clamp
            // A removed page ahead of the shown one shifts it down by one so the same activity
            // stays in view.
            if (index != null && mPageIndex > index.Value) mPageIndex--; // deleted id page

            ResetWindow();
        }

        void ResetWindow()
        {
            if (mPageIndex < 0) mPageIndex = 0;       // defensive clamp
            if (mTabMgr != null) mTabMgr.InitItems();
            SetPage(mPageIndex, true);
        }

        /// <summary>lua OrientedStart(Index): page bound to the id, tab strip inits at
        /// that id, red dot refreshed; a now inactive activity falls back to Hide.</summary>
        void OrientedStart(int id)
        {
            ActivityCalendar cal = ActivityData.Calendar;
            // An activity that is no longer active closes the window without binding anything.
            if (!cal.IsActivityNowActive(id)) { Hide(); return; }

            mPageIndex = cal.GetActivityOrder(id);
            if (mContentMgr != null) mContentMgr.SetThePage(id);
            if (mTabMgr != null) mTabMgr.InitTheItem(id);
            cal.SetRedDotState(id);
        }

        /// <summary>Hides the window through its WindowHost.</summary>
        void Hide()
        {
            WindowHost wh = GetComponent<WindowHost>();
            if (wh != null) wh.Hide();
        }

        // ---- drag / page / scroll events -------------------------------------
        void OnBeginDrag(PointerEventData e)
        {
            if (!mDragEnabled) return;
            mBeginDragY = e.position.y;
            // Any running slide is finished at once so the drag starts from a settled page.
            KillScrollTweener(bComplete: true);
        }

        void OnEndDrag(PointerEventData e)
        {
            if (!mDragEnabled) return;

            // Example: a 100 px upward drag on a 693 px tall screen gives 50, compared with
            // triggerChangeY.
            float offset = (e.position.y - mBeginDragY) * (Screen.height / TempDesignW);
            // A drag past the threshold one way moves to the next page, the other way to the
            // previous one; a short drag snaps back.
            if (offset > mTriggerChangeY) SetPage(mPageIndex + 1, false);
            else if (offset < -mTriggerChangeY) SetPage(mPageIndex - 1, false);
            else SetPage(-1, false); // snap back out of bounds -> out-of-bounds reset
        }

        /// <summary>lua SetPage(index, isClick): out-of-list indexes are the
        /// out-of-bounds snap-back; the current page or a click jumps straight to the
        /// page, a drag slides one step with MovePage.</summary>
        public void SetPage(int index, bool isClick)
        {
            ActivityCalendar cal = ActivityData.Calendar;
            // Dragging is blocked until JumpToPage re-enables it, so one gesture cannot start two
            // page changes.
            mDragEnabled = false;
            int count = cal.OrderList.Count;

            // An index outside the list, including the -1 sent for a short drag, slides back to
            // the current page.
            if (index < 0 || index >= count)
            {
                MovePage(mPageIndex, CalculateMoveSize(mPageIndex, null));
                if (mPageIndex >= 0 && mPageIndex < count)
                {
                    cal.SetRedDotState(cal.OrderList[mPageIndex]);
                }
                return;
            }

            cal.SetRedDotState(cal.OrderList[index]);

            if (mPageIndex == index)
            {
                JumpToPage(index);
                return;
            }

            // The old index is needed to work out where the slide should end.
            int last = mPageIndex;
            if (isClick)
            {
                JumpToPage(index);
            }
            else
            {
                MovePage(index, CalculateMoveSize(index, last));
            }
        }

        void MovePage(int index, float normalizedPos)
        {
            // Killed without completing, so the superseded target is not latched.
            KillScrollTweener(false);
            mSlideTarget = index;
            mScrollTweener = StartCoroutine(Slide(index, normalizedPos));
            // Stops ScrollRect inertia so it does not fight the tween.
            if (mScroll != null) mScroll.StopMovement();
        }

        /// <summary>The EaseOutQuad tween over the scroll's verticalNormalizedPosition
        /// for SlideTime, completing into JumpToPage.</summary>
        IEnumerator Slide(int index, float to)
        {
            float from = mScroll != null ? mScroll.verticalNormalizedPosition : to;
            double t = 0;
            // A slideTime of 0 or less skips the tween and jumps straight to the page.
            while (t < mSlideTime)
            {
                yield return null;
                t += Time.deltaTime;
                float e = Tween.Ease(
                    DefaultEaseOutQuad, Mathf.Clamp01((float)(t / mSlideTime)));
                if (mScroll != null)
                    mScroll.verticalNormalizedPosition = Mathf.LerpUnclamped(from, to, e);
            }
            // Cleared first so that a kill during JumpToPage cannot complete the same slide again.
            mScrollTweener = null;          // cleared before the completion call
            JumpToPage(index);
        }

        /// <summary>lua JumpToPage(index): update the pages, snap the scroll, latch the page.</summary>
        void JumpToPage(int index)
        {
            if (mContentMgr != null) mContentMgr.UpdateItems(index);
            if (mScroll != null)
                mScroll.verticalNormalizedPosition = CalculateMoveSize(index, null);
            mPageIndex = index;
            mDragEnabled = true;
        }

        /// <summary>lua CalculateMoveSize(Index, LastIndex): normalized scroll
        /// position for an index, assuming that index moves at most one page off 0
        /// or the last page.</summary>
        static float CalculateMoveSize(int index, int? lastIndex)
        {
            // Scroll positions run from 1 at the top to 0 at the bottom; the content is only a few
            // pages long, so the current page is at the top, middle or bottom.
            int count = ActivityData.Calendar.OrderList.Count;
            int last = count - 1;
            // An empty list gives last -1 and falls through; index 0 still returns Up.
            if (last == 0) return Up;           // single page

            float ret;
            if (index == 0) ret = Up;
            else if (index == last) ret = last == 1 ? Center : Down;
            else
            {
                ret = Center;
                // In the middle, coming from another middle page, the slide targets the edge in
                // the direction of travel; for example, 1 to 2 targets Down.
                if (lastIndex != null && lastIndex.Value != 0 && lastIndex.Value != last)
                    ret = lastIndex.Value < index ? Down : Up;
            }
            return ret;
        }

        void KillScrollTweener(bool bComplete)
        {
            if (mScrollTweener == null) return;
            StopCoroutine(mScrollTweener);
            mScrollTweener = null;
            // Completing here latches the target page and re-enables dragging.
            if (bComplete) JumpToPage(mSlideTarget); // immediate-completion path
        }

        // ---- the close panel button ------------------------------------------
        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "Hide" || clicked == "BtnClose") Hide();
            else Toast.NotInCloneYet(clicked);
        }
    }
}
