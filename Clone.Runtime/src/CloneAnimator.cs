/*
 * Drives a legacy Animation component from a serialized list of named states and transitions. Play
 * and OnEnable enter a state through Enter, which sets the clip's wrap mode, speed and start time
 * and samples the pose. Update advances the state time itself and checks transitions in list
 * order. The first transition whose source, trigger and exit time all match consumes its trigger
 * and cross-fades into its target. Triggers stay in a set until a transition uses them, and
 * OnEnable clears them. OnEnable skips the default state when
 * ParticlesAnimatorStart.DeferFirstPlay returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime
{
    [DisallowMultipleComponent]
    public class CloneAnimator : MonoBehaviour
    {
        [Serializable]
        public class State
        {
            public string  name;
            public string  clip;       // Animation clip name
            public bool    loop;
            public float   speed = 1f;
        }

        [Serializable]
        public class Transition
        {
            public string  from;       // "" = any state
            public string  to;
            public bool    hasExitTime;
            /// <summary>
            /// Compared with state time divided by clip length, so 1 means one full pass; looping
            /// states keep counting past 1.
            /// </summary>
            public float   exitTime;   // normalized
            /// <summary>
            /// Seconds when fixedDuration is set; otherwise a fraction of the current clip's
            /// length.
            /// </summary>
            public float   duration;
            public string  trigger;    // edge trigger
            public bool    fixedDuration = true;
        }

        public string            controllerName;
        public string            defaultState;
        public List<State>       states      = new List<State>();
        public List<Transition>  transitions = new List<Transition>();

        /// <summary>
        /// Empty string until a state has been entered.
        /// </summary>
        public string CurrentState { get { return mCurrent != null ? mCurrent.name : ""; } }
        /// <summary>
        /// Seconds, scaled by the state's speed; this is not normalized.
        /// </summary>
        public float  StateTime    { get { return mStateTime; } }

        Animation mAnim;
        State     mCurrent;
        float     mStateTime;
        /// <summary>
        /// A set, so setting the same trigger twice before it is used counts once.
        /// </summary>
        readonly HashSet<string> mTriggers = new HashSet<string>();

        void Awake() { mAnim = GetComponent<Animation>(); }

        void OnEnable()
        {
            mTriggers.Clear();
            if (ParticlesAnimatorStart.DeferFirstPlay(this)) return;
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }

        State Find(string name)
        {
            // The first state with a matching name wins, so a later duplicate name is never
            // reached.
            foreach (var s in states) if (s.name == name) return s;
            return null;
        }

        /// <summary>Plays the named state; logs a warning when the state is unknown.</summary>
        public void Play(string stateName, float normalizedTime = 0f)
        {
            // Fetched again here in case the component was still null when Awake ran.
            if (mAnim == null) mAnim = GetComponent<Animation>();
            var s = Find(stateName);
            if (s == null)
            {
                Debug.LogWarning("[Clone animator] " + controllerName + ": no state '" + stateName + "' on " + name);
                return;
            }
            Enter(s, normalizedTime, 0f);
        }

        /// <summary>
        /// A trigger that no transition uses stays in the set until the next OnEnable.
        /// </summary>
        public void SetTrigger(string trigger) { mTriggers.Add(trigger); }

        void Enter(State s, float normalizedTime, float fade)
        {
            mCurrent   = s;
            // Null when the state has no clip name or the Animation has no clip with that name.
            AnimationState a = (mAnim != null && !string.IsNullOrEmpty(s.clip)) ? mAnim[s.clip] : null;
            float length = a != null ? a.length : 0f;
            // Example: normalizedTime 0.5 on a 2 s clip starts the state at 1 s.
            mStateTime = normalizedTime * length;
            // Without an Animation the state is still recorded, but Update returns early and no
            // transitions run.
            if (mAnim == null) return;
            // A state with no usable clip stops whatever was playing.
            if (a == null) { mAnim.Stop(); return; }
            a.wrapMode = s.loop ? WrapMode.Loop : WrapMode.Once;
            a.speed    = s.speed;
            if (fade > 0f) mAnim.CrossFade(s.clip, fade);
            else { mAnim.Stop(); mAnim.Play(s.clip); }
            a.time = mStateTime;
            // Sample applies the pose at the set time right away instead of waiting for the next
            // animation update.
            mAnim.Sample();
        }

        void Update()
        {
            if (mCurrent == null || mAnim == null) return;
            // Advanced here rather than read from the Animation, so looping clips keep adding up
            // past their length.
            mStateTime += Time.deltaTime * mCurrent.speed;
            AnimationState a = !string.IsNullOrEmpty(mCurrent.clip) ? mAnim[mCurrent.clip] : null;
            float length = a != null ? a.length : 0f;
            // A state with no clip counts as finished (normalized 1), so exit-time transitions at
            // or below 1 pass at once.
            float normalized = length > 0f ? mStateTime / length : 1f;

            foreach (var tr in transitions)
            {
                if (!string.IsNullOrEmpty(tr.from) && tr.from != mCurrent.name) continue;
                // An any-state transition needs a trigger to be used.
                if (string.IsNullOrEmpty(tr.from) && string.IsNullOrEmpty(tr.trigger)) continue; // never matches
                bool triggerOk  = string.IsNullOrEmpty(tr.trigger) || mTriggers.Contains(tr.trigger);
                bool exitTimeOk = !tr.hasExitTime || normalized >= tr.exitTime;
                if (!triggerOk || !exitTimeOk) continue;
                // A transition from a named state with neither a trigger nor an exit time is
                // skipped.
                if (!tr.hasExitTime && string.IsNullOrEmpty(tr.trigger)) continue; // never matches
                if (!string.IsNullOrEmpty(tr.trigger)) mTriggers.Remove(tr.trigger);
                var target = Find(tr.to);
                if (target == null) continue;
                // Example: duration 0.25 with fixedDuration off on a 2 s clip fades over 0.5 s.
                float fade = tr.fixedDuration ? tr.duration : tr.duration * length;
                Enter(target, 0f, fade);
                // At most one transition is taken per frame.
                return;
            }
        }
    }
}
