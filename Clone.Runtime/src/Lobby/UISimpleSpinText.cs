/*
 * Slides the ticker viewport vertically. CoStartSpin moves it down from just above its own height
 * to its rest position, holds it there, then slides it back up; HideSpin moves it to y 90. Timing
 * comes from the host's hideTime and duration parameters, which fall back to 0.5 and 4 seconds
 * when they are zero. EnsureTimes repeats Start's reads, so callers that run before Start still
 * get these values. All movement goes through the base class's single TweenAnchorY coroutine, so
 * starting a new slide stops the previous one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Clone.Core.App.SpinText;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UISimpleSpinText.lua.
    /// Vertical slide-in (to 0, or -30 in portrait) → wait → back up; hideTime 0.5 / duration 4
    /// unless the binding sets them. HideSpin moves the viewport to y 90.</summary>
    [PortOf("UISimpleSpinText.lua")]
    public class UISimpleSpinText : UISpinText
    {
        // props
        private float mHideTime;
        private float mDuration;

        private void Start()
        {
            EnsureInit();
            mHideTime = NumParam(mHost, "hideTime");
            mDuration = NumParam(mHost, "duration");
            // NumParam returns 0 both for a missing binding and for an explicit 0, so either case
            // gets the default.
            if (mHideTime == 0f)
            {
                mHideTime = 0.5f;
            }
            if (mDuration == 0f)
            {
                mDuration = 4f;
            }
        }

        /// <summary>Start's reads inlined: the window may call CoStartSpin/HideSpin before this
        /// component's Start.</summary>
        private void EnsureTimes()
        {
            EnsureInit();
            // This refills only a zero value, so times already set by Start are kept.
            if (mHideTime == 0f)
            {
                mHideTime = NumParam(mHost, "hideTime");
                if (mHideTime == 0f)
                {
                    mHideTime = 0.5f;
                }
            }
            if (mDuration == 0f)
            {
                mDuration = NumParam(mHost, "duration");
                if (mDuration == 0f)
                {
                    mDuration = 4f;
                }
            }
        }

        public override IEnumerator CoStartSpin()
        {
            EnsureTimes();
            RectTransform tran = mViewPort;
            // Parks the viewport 5 units past its own height so the line starts out of view. For
            // example, a height of 40 gives y 45.
            float targetHidePosY = tran.rect.height + 5f;
            tran.anchoredPosition = new Vector2(0, targetHidePosY);
            TweenAnchorY(tran, 0f + OffsetY(), mHideTime);
            // Each wait adds 0.1 s to the tween or hold time, so a slide finishes before the next
            // step. With the defaults the coroutine lasts 0.6 + 4.1 + 0.6 = 5.3 s.
            yield return new WaitForSeconds(mHideTime + 0.1f);
            yield return new WaitForSeconds(mDuration + 0.1f);
            TweenAnchorY(tran, targetHidePosY, mHideTime);
            yield return new WaitForSeconds(mHideTime + 0.1f);
        }

        public override void HideSpin()
        {
            EnsureTimes();
            if (mViewPort != null)
            {
                TweenAnchorY(mViewPort, 90f, mHideTime);
            }
        }

        private static float OffsetY()
        {
            // Portrait screens (width below height) rest 30 units lower.
            return Screen.width < Screen.height ? -30f : 0f;
        }
    }
}
