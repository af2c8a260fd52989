/*
 * A text window that hides itself after a delay. Callers set the text with SetInfo and the delay
 * with SetShowTime before showing it. OnShow starts a WindowHost-hiding coroutine only when the
 * delay is positive. The coroutine is stopped when the window is shown again and when it is
 * disabled.
 */
using System.Collections;
using RTLTMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>TipsWindow.lua</c>: transient text window that
    /// auto-hides after ShowTime seconds.</summary>
    [PortOf("TipsWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class TipsWindow : MonoBehaviour, IWindowEvents
    {
        public const float DefaultSeconds = 2f;

        RTLTextMeshPro mTxtContent;
        /// <summary>
        /// Zero unless SetShowTime is called. A value of 0 or less means the window stays up until
        /// something else hides it.
        /// </summary>
        float mWaitSeconds;
        Coroutine mWaitCo;

        void EnsureInit()
        {
            // Loaded lazily so SetInfo works even when it is called before the window is shown.
            if (mTxtContent == null) mTxtContent = LuaHost.Of(this).Obj<RTLTextMeshPro>("txtContent");
        }

        public void SetInfo(string content, bool forceFix = false)
        {
            EnsureInit();
            // If the text component is missing, SetInfo does nothing.
            if (mTxtContent == null) return;
            mTxtContent.ForceFix = forceFix;
            mTxtContent.text = content;
        }

        public void SetShowTime(float seconds) => mWaitSeconds = seconds;

        public void BeforeShow() { }

        public void OnShow()
        {
            // Any earlier wait is stopped, so showing the window again restarts the full delay. A
            // 2-second tip shown again after 1.5 s hides 2 s after that, not 0.5 s.
            StopCo();
            if (mWaitSeconds > 0f) mWaitCo = StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            // WaitForSeconds uses scaled time, so a changed Time.timeScale makes the on-screen
            // duration shorter or longer.
            yield return new WaitForSeconds(mWaitSeconds);
            GetComponent<WindowHost>()?.Hide();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        /// <summary>
        /// Clears the handle for the coroutine that Unity stops on disable, so StopCo never holds a
        /// finished coroutine.
        /// </summary>
        void OnDisable() => StopCo();

        void StopCo()
        {
            if (mWaitCo != null)
            {
                StopCoroutine(mWaitCo);
                mWaitCo = null;
            }
        }
    }
}
