using System;
using System.Collections;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// brick.ObjManager ScaleTo — the handful of object tweens the Zeus panels
    /// use, as coroutines on the object's own transform (localScale).
    /// </summary>
    public static class ZeusTween
    {
        public static float Linear(float k)   { return k; }
        /// <summary>
        /// OutQuad eases out: 0 at k=0, 1 at k=1, 0.75 at k=0.5.
        /// </summary>
        public static float OutQuad(float k)  { return -k * (k - 2f); }
        public static float InQuad(float k)   { return k * k; }

        /// <summary>ObjManager.ScaleTo on the local scale.</summary>
        public static IEnumerator Scale(Transform t, Vector3 to, float duration,
                                        Func<float, float> ease = null)
        {
            if (t == null)
            {
                yield break;
            }
            // Defaults to OutQuad when no easing is given.
            ease = ease ?? OutQuad;
            Vector3 from = t.localScale;
            // A duration of zero or less skips the loop and sets the target scale at once.
            for (float time = 0f; time < duration;)
            {
                yield return null;
                // Stops quietly if the object is destroyed mid-tween.
                if (t == null)
                {
                    yield break;
                }
                time += Time.deltaTime;
                // Progress is clamped to 1 and Unclamped lets an easing overshoot past the target.
                t.localScale = Vector3.LerpUnclamped(from, to, ease(Mathf.Clamp01(time / duration)));
            }
            // Ends exactly on the target scale whatever the last frame's step was.
            t.localScale = to;
        }

        /// <summary>Run the steps in order (a tween off ObjManager).</summary>
        public static IEnumerator Sequence(params IEnumerator[] steps)
        {
            foreach (IEnumerator step in steps)
            {
                // Yielding a nested IEnumerator makes Unity run it to its end before the next
                // step.
                yield return step;
            }
        }

        /// <summary>A delay in a sequence, in seconds.</summary>
        public static IEnumerator Interval(float t)
        {
            // Zero or negative delays return at once, without waiting a frame.
            if (t > 0f)
            {
                yield return new WaitForSeconds(t);
            }
        }
    }
}
