/*
 * Detects a long press on a UI element and passes it to a press handler found on another
 * GameObject. When usePress is set, OnPointerDown stores the event data and start time and turns
 * checking on. Update then calls CheckPress each frame until one of these turns it off: pointer
 * up, disable, a drag cancelled by PhoneTouchRules, or the press firing. Fire delivers the press
 * to the first ILuaPressHandler among the components of the `lua` object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Clone.Core.App;             // PhoneTouchRules
using Clone.Runtime.Windows;      // PhoneTouchTuning
using Object = UnityEngine.Object;

namespace Clone.Runtime
{
    public class Clickable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public float    dobleInterval = 0.2f;
        public float    pressTime     = 0.7f;
        public GameObject lua;
        public bool     useDouble;
        public bool     usePress;

        /// <summary>
        /// True from an accepted pointer down until the press is released, cancelled, fired or the
        /// component is disabled.
        /// </summary>
        public bool IsPressing { get { return mIsCheckPress; } }

        bool            mIsCheckPress;
        float           mCurDownTime;
        PointerEventData mPressEventData;

        void Update()
        {
            if (mIsCheckPress) CheckPress(mPressEventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!usePress) return;
            // Kept so later frames can re-read the dragging flag and positions, because Update has
            // no event argument.
            mPressEventData = eventData;
            // Real time ignores Time.timeScale, so the press threshold still runs while the game
            // is paused.
            mCurDownTime    = Time.realtimeSinceStartup;
            mIsCheckPress   = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Release only turns checking off; a release before pressTime never fires.
            if (usePress) mIsCheckPress = false;
        }

        void OnDisable()
        {
            // Clearing here stops a press held across a disable from resuming when the object is
            // enabled again.
            mIsCheckPress   = false;
            mPressEventData = null;
        }

        void CheckPress(PointerEventData eventData)
        {
            // Phone platform parity: scrolling beyond threshold cancels long-press.
            if (eventData != null && PhoneTouchRules.CancelsLongPress(
                    Application.isMobilePlatform, eventData.dragging,
                    Vector2.Distance(eventData.position, eventData.pressPosition),
                    PhoneTouchTuning.CurrentThresholdPx))
            {
                // A cancelled press drops its event data and does not fire for the rest of this
                // hold.
                mIsCheckPress   = false;
                mPressEventData = null;
                return;
            }

            // Strict comparison: with pressTime 0.7 the press fires on the first frame after more
            // than 0.7 s has passed.
            if (Time.realtimeSinceStartup - mCurDownTime > pressTime)
            {
                // Checking is turned off before Fire runs, so each press fires at most once.
                mIsCheckPress   = false;
                mPressEventData = null;
                Fire(eventData);
            }
        }

        /// <summary>Host adapter: fire the attached Lua script's OnPress handler.</summary>
        public void Fire(PointerEventData eventData)
        {
            if (lua == null) return;
            foreach (var mb in lua.GetComponents<MonoBehaviour>())
            {
                // Only the first matching component is called; the return skips any other handlers
                // on the object.
                if (mb is ILuaPressHandler press) { press.OnPress(eventData); return; }
            }
        }
    }
}
