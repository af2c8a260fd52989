using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDragScrollPage.lua</c>: a dot-indicated full-page scroll view with
    /// optional left/right buttons, driven by the ScrollRect's <c>normalizedPosition</c>.
    /// <para>
    /// A drag whose horizontal distance, scaled from screen width to the 1386-unit design
    /// width, exceeds <c>triggerChangeX</c> turns the page; shorter drags snap back. The
    /// host may override <c>triggerChangeX</c> (default 80) and <c>slideTime</c>
    /// (default 0.3 s).
    /// </para>
    /// </summary>
    [PortOf("UIDragScrollPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDragScrollPage : MonoBehaviour
    {
        /// <summary>The design width drag distances are scaled to.</summary>
        public const float DesignWidth = 1386f;

        private float mTriggerChangeX = 80f;
        private float mSlideTime = 0.3f;

        // Dot child order == page index; the dot buttons jump to their page.
        private List<GameObject> mDots = new List<GameObject>();
        private List<GameObject> mBtnDots = new List<GameObject>();

        private ScrollRect mScroll;
        private GameObject mBtnLeft;
        private GameObject mBtnRight;

        private int mPageIndex = int.MinValue; // no page yet; the first SetPage always passes the guard
        private float mBeginDragX;

        // The running page slide; a new move or a drag stops it.
        private Coroutine mTween;
        private bool mInit;

        #region Host bindings and wiring

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;

            LuaHost host = LuaHost.Of(this);
            LuaParam triggerParam = host.Get("triggerChangeX");
            if (triggerParam != null && triggerParam.floatVal != 0f) mTriggerChangeX = triggerParam.floatVal;
            LuaParam slideParam = host.Get("slideTime");
            if (slideParam != null && slideParam.floatVal != 0f) mSlideTime = slideParam.floatVal;

            mScroll = host.Obj<ScrollRect>("scroll");
            mDots = host.GoArray("goDotArr");
            mBtnDots = host.GoArray("goBtnDot");
            mBtnLeft = host.Go("goBtnLeft");
            mBtnRight = host.Go("goBtnRight");

            AddEvent();
        }

        private void Awake() => EnsureInit();

        // Triggers are only added for objects that exist.
        private void AddEvent()
        {
            if (mScroll != null)
            {
                EventTriggerUtil.Add(mScroll.gameObject, EventTriggerType.BeginDrag, OnBeginDrag);
                EventTriggerUtil.Add(mScroll.gameObject, EventTriggerType.EndDrag, OnEndDrag);
            }
            for (int i = 0; i < mBtnDots.Count; i++)
            {
                int index = i;
                EventTriggerUtil.Add(mBtnDots[i], EventTriggerType.PointerClick, _ => SetPage(index));
            }
            if (mBtnLeft != null) EventTriggerUtil.Add(mBtnLeft, EventTriggerType.PointerClick, _ => SetPage(mPageIndex - 1));
            if (mBtnRight != null) EventTriggerUtil.Add(mBtnRight, EventTriggerType.PointerClick, _ => SetPage(mPageIndex + 1));
        }

        // Every enable starts again on the first page.
        private void OnEnable()
        {
            EnsureInit();
            mPageIndex = int.MinValue;
            SetPage(0);
        }

        private void OnDisable() => KillScrollTweener();

        #endregion

        /// <summary>
        /// SetPage(index): an out-of-range index slides back to the current page (or the first
        /// one) without changing the dots; the current index does nothing; a new index is
        /// stored, only its dot is shown, and the view slides to it.
        /// </summary>
        public void SetPage(int index)
        {
            if (index < 0 || index >= mDots.Count)
            {
                MovePage(mPageIndex == int.MinValue ? 0 : mPageIndex);
                return;
            }
            if (mPageIndex == index) return;

            mPageIndex = index;
            for (int i = 0; i < mDots.Count; i++)
            {
                if (mDots[i] != null) mDots[i].SetActive(i == index);
            }
            MovePage(index);
        }

        private void MovePage(int index)
        {
            if (mScroll == null || !isActiveAndEnabled) return;

            int maxPage = mDots.Count - 1;

            KillScrollTweener();
            // a single page always sits at 0
            Vector2 target = new Vector2(maxPage > 0 ? (float)index / maxPage : 0f, 0f);
            mTween = StartCoroutine(Tween(target, mSlideTime));
            mScroll.StopMovement();
        }

        // Ease-out slide of normalizedPosition from its current value to the target; the
        // last step sets the exact target.
        private IEnumerator Tween(Vector2 target, float seconds)
        {
            Vector2 from = mScroll.normalizedPosition;
            for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
            {
                float p = Mathf.Clamp01(t / seconds);
                p = 1f - (1f - p) * (1f - p); // 'sqr' ease-out
                mScroll.normalizedPosition = Vector2.LerpUnclamped(from, target, p);
                yield return null;
            }
            mScroll.normalizedPosition = target;
            mTween = null;
        }

        private void KillScrollTweener()
        {
            if (mTween != null)
            {
                StopCoroutine(mTween);
                mTween = null;
            }
        }

        private void OnBeginDrag(PointerEventData e)
        {
            mBeginDragX = e.position.x;
            KillScrollTweener();
        }

        private void OnEndDrag(PointerEventData e)
        {
            float beginDist = (e.position.x - mBeginDragX) * (DesignWidth / Screen.width);
            if (beginDist > mTriggerChangeX)
            {
                SetPage(mPageIndex - 1);
            }
            else if (beginDist < -mTriggerChangeX)
            {
                SetPage(mPageIndex + 1);
            }
            else
            {
                SetPage(-1);
            }
        }
    }
}
