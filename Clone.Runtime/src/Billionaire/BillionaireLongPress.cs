/*
 * Turns pointer down, up and exit events on a UI element into start, long-press and end callbacks,
 * timing the hold against unscaled time so a paused or slowed time scale does not stretch it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UE = UnityEngine;

namespace Clone.Runtime.Billionaire
{
    public sealed class BillionaireLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        public float seconds = 0.7f;
        public Action onStart;
        public Action onLongPress;
        public Action onExit;

        /// <summary>
        /// A negative value means no press is in progress; End and Update both test this.
        /// </summary>
        private float mDownAt = -1f;
        private bool mFired;

        public void OnPointerDown(PointerEventData e)
        {
            mDownAt = UE.Time.unscaledTime;
            mFired = false;
            if (onStart != null) onStart();
        }

        public void OnPointerUp(PointerEventData e) { End(); }
        public void OnPointerExit(PointerEventData e) { End(); }

        private void End()
        {
            // Without this guard, an up followed by an exit on the same press would call onExit
            // twice.
            if (mDownAt < 0f) return;
            mDownAt = -1f;
            if (onExit != null) onExit();
        }

        private void Update()
        {
            if (mDownAt < 0f || mFired) return;
            // With seconds at 0.7 and a press at 10.0, the callback fires on the first frame at or
            // after 10.7, once per press.
            if (UE.Time.unscaledTime - mDownAt < seconds) return;
            mFired = true;
            if (onLongPress != null) onLongPress();
        }
    }
}
