/*
 * Pages vertically through the `MailSocialData` list: drags on `objDrag` and the Pre/Next clicks
 * go through `SetPage`. `SetPage` either springs back, jumps, or starts the `Slide` coroutine.
 * Every path ends in `JumpToPage`, which asks `contentMgr` to rebuild its three-item window, snaps
 * the scroll and re-enables input. `mDragEnabled` stays false while a move is pending and blocks
 * both drags and button clicks. The page count is re-read from `MailSocialData` on every call,
 * never cached.
 */
using Clone.Runtime.Lobby;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>Game/View/Social/MailSocialPage.lua</c> — the social carousel body. A vertical
    /// drag beyond the trigger distance slides one page ahead/behind, otherwise springs back; the
    /// scroll then settles at the page's normalised position.
    /// </summary>
    [PortOf("MailSocialPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailSocialPage : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// These are normalised vertical scroll positions for the three-item window: 1 is the top
        /// item, 0.5 the middle and 0 the bottom.
        /// </summary>
        const float Up = 1f, Down = 0f, Center = 0.5f;
        const int DefaultEaseOutQuad = 6;
        const float DesignW = 1386f;        // reference width the drag distance is scaled by

        LuaHost mHost;
        ScrollRect scroll;
        MailSocialContentMgr contentMgr;
        GameObject preBtn, nextBtn, objDrag;
        /// <summary>
        /// Both are read from host parameters and default to 0. With a `slideTime` of 0, `Slide`
        /// never yields and lands on its page at once.
        /// </summary>
        float triggerChangeY, slideTime;

        int mPageIndex;
        bool mDragEnabled;
        float mBeginDragY;
        Coroutine mScrollTweener;
        /// <summary>
        /// This is the page the running slide will land on; `KillScrollTweener` uses it to finish
        /// an interrupted slide.
        /// </summary>
        int mSlideTarget;

        public int PageIndex => mPageIndex;

        void EnsureInit()
        {
            // References are cached once; both `Awake` and `InitPage` may be the first caller.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            scroll = mHost.Obj<ScrollRect>("scroll");
            contentMgr = mHost.Port<MailSocialContentMgr>("contentMgr");
            preBtn = mHost.Go("preBtn");
            nextBtn = mHost.Go("nextBtn");
            objDrag = mHost.Go("objDrag");
            triggerChangeY = mHost.Get("triggerChangeY")?.floatVal ?? 0f;
            slideTime = mHost.Get("slideTime")?.floatVal ?? 0f;
        }

        void Awake()
        {
            EnsureInit();
            if (objDrag != null)
            {
                EventTriggerUtil.Add(objDrag, EventTriggerType.BeginDrag, OnBeginDrag);
                EventTriggerUtil.Add(objDrag, EventTriggerType.EndDrag,   OnEndDrag);
            }
        }

        /// <summary>Port of <c>self.mSetting.Data.Count</c>; 0 when there is no data.</summary>
        static int PageCount => MailSocialData.GetData()?.Count ?? 0;

        /// <summary>Port of <c>InitPage</c>.</summary>
        public void InitPage()
        {
            EnsureInit();
            mPageIndex = 0;
            RefreshWindow(null);
            // Dragging is re-enabled right after the reset, whichever path `SetPage` took.
            mDragEnabled = true;
        }

        /// <summary>Port of <c>RefreshWindow(index)</c>.</summary>
        public void RefreshWindow(int? index)
        {
            if (mPageIndex < 0) mPageIndex = 0;
            // When `index` is below the current page, the current page moves back one; for
            // example, current 3 with index 1 becomes 2.
            if (index != null && mPageIndex > index.Value) mPageIndex--;
            ResetWindow();
        }

        void ResetWindow()
        {
            if (mPageIndex < 0) mPageIndex = 0;
            SetPage(mPageIndex, true);
        }

        void OnBeginDrag(PointerEventData e)
        {
            // A running slide is finished by jumping to its target first. That jump re-enables
            // dragging, so this drag can still start.
            KillScrollTweener(true);
            if (!mDragEnabled) return;
            mBeginDragY = e.position.y;
        }

        void OnEndDrag(PointerEventData e)
        {
            if (!mDragEnabled) return;
            // Screen y grows upward, so a positive `dy` is an upward drag. For example, 200 px on
            // a 1080-high screen scales to 200 × 1080 / 1386 ≈ 155.8.
            float dy = e.position.y - mBeginDragY;
            // Drag distance scaled by the screen height over the reference width.
            dy *= Screen.height / (float)DesignW;

            if (dy > triggerChangeY)        SetPage(mPageIndex + 1, false);   // drag up: page ahead
            else if (dy < -triggerChangeY)  SetPage(mPageIndex - 1, false);   // drag down: page behind
            else                            SetPage(-1, false);   // inside the dead zone: spring back
        }

        /// <summary>Port of <c>SetPage(index, isClick)</c>.</summary>
        public void SetPage(int index, bool isClick = false)
        {
            // Input stays blocked until `JumpToPage` runs.
            mDragEnabled = false;
            int count = PageCount;
            // This range check also catches the -1 sent from the dead zone; with no pages, every
            // index falls here.
            if (index < 0 || index >= count)
            {
                // Spring back to the current page.
                MovePage(mPageIndex, CalculateMoveSize(mPageIndex, null));
            }
            else if (mPageIndex == index)
            {
                JumpToPage(index);
            }
            else
            {
                int last = mPageIndex;
                // `ResetWindow` passes `true` and jumps, while drags and Pre/Next use the default
                // `false` and slide.
                if (isClick) JumpToPage(index);
                else         MovePage(index, CalculateMoveSize(index, last));
            }
        }

        void MovePage(int index, float normalizedPos)
        {
            KillScrollTweener(false);
            mSlideTarget = index;   // where THIS slide is heading
            mScrollTweener = StartCoroutine(Slide(index, normalizedPos));
            if (scroll != null) scroll.StopMovement();
        }

        System.Collections.IEnumerator Slide(int index, float to)
        {
            float from = scroll != null ? scroll.verticalNormalizedPosition : to;
            double t = 0d;
            while (t < slideTime)
            {
                yield return null;
                t += Time.deltaTime;
                // The clamp keeps the last frame, where `t` passes `slideTime`, from easing beyond
                // the target.
                float eased = CloneDOTweenAnimation.Ease(DefaultEaseOutQuad, Mathf.Clamp01((float)(t / slideTime)));
                if (scroll != null)
                    scroll.verticalNormalizedPosition = Mathf.LerpUnclamped(from, to, eased);
            }
            mScrollTweener = null;
            // After the slide, the content window is rebuilt around the new page, and its scroll
            // position is set for that new window.
            JumpToPage(index);
        }

        /// <summary>Port of <c>JumpToPage(index)</c>.</summary>
        void JumpToPage(int index)
        {
            contentMgr?.UpdateItems(index);
            if (scroll != null)
                scroll.verticalNormalizedPosition = CalculateMoveSize(index, null);
            mPageIndex = index;
            mDragEnabled = true;
            SetUpBtns();
        }

        void SetUpBtns()
        {
            // With zero or one page, both buttons stay hidden.
            int last = PageCount - 1;
            if (preBtn != null)  preBtn.SetActive(false);
            if (nextBtn != null) nextBtn.SetActive(false);
            if (last <= 0) return;
            if (mPageIndex < last && nextBtn != null) nextBtn.SetActive(true);
            if (mPageIndex > 0 && preBtn != null)  preBtn.SetActive(true);
        }

        /// <summary>Port of <c>CalculateMoveSize(index, lastIndex)</c>, normalised page positions.</summary>
        static float CalculateMoveSize(int index, int? lastIndex)
        {
            // This maps a page to its spot in the window. With 5 pages, index 0 gives 1 and index
            // 4 gives 0. Sliding from 1 to 2 gives 0, because the old window 0..2 has page 2 at
            // the bottom. Sliding from 3 to 2 gives 1, and any other case gives 0.5; with 2 pages,
            // index 1 gives 0.5.
            int count = PageCount;
            int last = count - 1;
            if (last == 0) return Up;
            if (index == 0) return Up;
            if (index == last) return last == 1 ? Center : Down;
            float moveSize = Center;
            if (lastIndex != null && lastIndex.Value != 0 && lastIndex.Value != last)
                moveSize = lastIndex.Value < index ? Down : Up;
            return moveSize;
        }

        /// <summary>Port of <c>KillTween(bComplete)</c>: stops the running slide and, when
        /// <paramref name="bComplete"/> is set, lands on the slide's target page.</summary>
        void KillScrollTweener(bool bComplete)
        {
            if (mScrollTweener == null) return;
            StopCoroutine(mScrollTweener);
            mScrollTweener = null;
            // When `bComplete` is false, as in `MovePage`, the old slide is dropped without
            // landing, because a new slide replaces it.
            if (bComplete) JumpToPage(mSlideTarget);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "PreClick":
                    // Clicks during a slide are ignored, because `mDragEnabled` is still false
                    // then.
                    if (mDragEnabled) SetPage(mPageIndex - 1);
                    break;
                case "NextClick":
                    if (mDragEnabled) SetPage(mPageIndex + 1);
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
