using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using Clone.Core.App.SpinText;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UISpinText.lua. The single-line horizontal ticker: the text starts at
    /// minus half its span, slides linearly to plus half, and the spin waits for the scroll's
    /// total time. The iTween.MoveToLocal becomes a linear coroutine; the viewport width is its
    /// sizeDelta.</summary>
    [PortOf("UISpinText.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISpinText : MonoBehaviour
    {
        // host — UISimpleSpinText reuses it.
        protected LuaHost mHost;
        // props
        private TMP_Text mText;
        private float mSpeed;
        protected RectTransform mViewPort;
        private bool mSpinning;
        private Coroutine mTween; // one tween at a time per object

        /// <summary>Lazy read of the host bindings (text, speed, viewport).</summary>
        protected void EnsureInit()
        {
            // mHost is the init flag; each binding below is read once, the first time any caller
            // needs it.
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mText = mHost.Obj<TMP_Text>("text");
            mSpeed = NumParam(mHost, "speed");
            mViewPort = mHost.Obj<RectTransform>("viewPortTrans");
        }

        private void Awake()
        {
            EnsureInit();
        }

        /// <summary>A numeric binding parameter: floatVal when non-zero, else intVal; absent → 0.</summary>
        public static float NumParam(LuaHost host, string name)
        {
            LuaParam p = host != null ? host.Get(name) : null;
            if (p == null)
            {
                return 0f;
            }
            // A float binding of exactly 0 falls back to intVal.
            return p.floatVal == 0f ? p.intVal : p.floatVal;
        }

        /// <summary>UISpinText.IsSpinning — next row waits while true.</summary>
        public bool IsSpinning
        {
            get { return mSpinning; }
        }

        /// <summary>The ticker's TMP_Text.</summary>
        public TMP_Text TextNode
        {
            get { EnsureInit(); return mText; }
        }

        /// <summary>Direct `.text` write.</summary>
        public void SetText(string text)
        {
            EnsureInit();
            if (mText != null)
            {
                mText.text = text;
            }
        }

        protected virtual void OnDisable()
        {
            // Disabling mid-spin stops the coroutine, so the flag is cleared here or IsSpinning
            // would stay true.
            mSpinning = false;
        }

        /// <summary>UISpinText.CoStartSpin.</summary>
        public virtual IEnumerator CoStartSpin()
        {
            EnsureInit();
            mSpinning = true;
            double spanWidth = SpinTextScroll.HalfSpan(TextWidth(), ViewPortWidth());
            if (mText != null)
            {
                mText.transform.localPosition = new Vector3((float)-spanWidth, 0, 0); // SetLocalPosX
            }

            // A zero or missing speed means 1, which keeps the duration finite.
            double flySpeed = mSpeed == 0 ? 1 : mSpeed;
            double duration = SpinTextScroll.Duration(spanWidth, flySpeed);
            if (mText != null)
            {
                StartLinearMoveX(mText.transform, (float)spanWidth, (float)duration);
            }
            // The wait may outlast the slide; IsSpinning stays true until it ends.
            yield return new WaitForSeconds((float)SpinTextScroll.TotalWait(duration));
            mSpinning = false;
        }

        /// <summary>Base UISpinText.HideSpin is empty (UISimpleSpinText overrides).</summary>
        public virtual void HideSpin()
        {
        }

        /// <summary>`mText.preferredWidth` — the laid-out TMP line width.</summary>
        private double TextWidth()
        {
            return mText != null ? mText.preferredWidth : 0;
        }

        /// <summary>The viewport's sizeDelta.x.</summary>
        private double ViewPortWidth()
        {
            return mViewPort != null ? mViewPort.sizeDelta.x : 0;
        }

        private void StartLinearMoveX(Transform t, float to, float seconds)
        {
            if (mTween != null)
            {
                // Shares mTween with TweenAnchorY, so a scroll and a slide on one object cancel
                // each other.
                StopCoroutine(mTween);
            }
            mTween = StartCoroutine(MoveX(t, to, seconds));
        }

        private IEnumerator MoveX(Transform t, float to, float seconds)
        {
            float from = t.localPosition.x;
            double elapsed = 0;
            // A destroyed transform ends the loop on its next check.
            while (elapsed < seconds && t != null)
            {
                yield return null;
                elapsed += Time.deltaTime;
                Vector3 p = t.localPosition;
                p.x = Mathf.Lerp(from, to,
                    seconds <= 0 ? 1f : Mathf.Clamp01((float)(elapsed / seconds)));
                t.localPosition = p;
            }
        }

        protected void TweenAnchorY(RectTransform t, float to, float seconds)
        {
            if (mTween != null)
            {
                StopCoroutine(mTween);
            }
            mTween = StartCoroutine(AnchorY(t, to, seconds));
        }

        private IEnumerator AnchorY(RectTransform t, float to, float seconds)
        {
            // Starts from the current position, so a tween cut off midway continues from where it
            // stopped.
            float from = t.anchoredPosition.y;
            double elapsed = 0;
            while (elapsed < seconds && t != null)
            {
                yield return null;
                elapsed += Time.deltaTime;
                Vector2 p = t.anchoredPosition;
                p.y = Mathf.Lerp(from, to,
                    seconds <= 0 ? 1f : Mathf.Clamp01((float)(elapsed / seconds)));
                t.anchoredPosition = p;
            }
        }
    }
}
