/*
 * Spins the wheel's rotating transform to a slice's configured angle with a cubic ease, then runs
 * the callback given to StartRotate. RotateState stays true for the length of the tween.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    public partial class UISupremeGifRollController : MonoBehaviour
    {
        private Coroutine mTween;
        private System.Action mCallBack;
        private float mTargetAngle;

        public float GetTargetAngle(int index)
        {
            // Slice indices are 1-based into the host's rotateNum list; an out-of-range index or a
            // missing list gives angle 0.
            List<float> angles = Host.Get("rotateNum")?.arrFloat;
            int i = index - 1;
            return angles != null && i >= 0 && i < angles.Count ? angles[i] : 0;
        }

        public float CurrentAngle => RotateGO != null ? RotateGO.localRotation.eulerAngles.z : 0;

        public void StartRotate(int index, System.Action cb)
        {
            mCallBack = cb;
            float from = RotateGO.localRotation.eulerAngles.z;
            mTargetAngle = GetTargetAngle(index);
            int round = Host.Int("rotateRound");
            float time = Host.Get("rotateTime")?.floatVal ?? 0;
            // The from terms cancel, so to = target - (round + 1) * 360. With round 3 and target
            // 45 the tween ends at -1395, which displays as 45, after more than four full turns in
            // the negative direction.
            float to = -from - round * 360f - (360f - from) + mTargetAngle;
            if (mTween != null) StopCoroutine(mTween);
            RotateState = true;
            mTween = StartCoroutine(Tween(from, to, time));
        }

        private System.Collections.IEnumerator Tween(float from, float to, float seconds)
        {
            double t = 0; Transform rt = RotateGO;
            while (t < seconds)
            {
                rt.localRotation = Quaternion.Euler(0, 0, (float)(from + (to - from) * InOutCubic(t / seconds)));
                yield return null; t += Time.deltaTime;
            }
            rt.localRotation = Quaternion.Euler(0, 0, to);
            // The tween handle and state are cleared before the callback runs, so the callback can
            // start a new spin.
            mTween = null; RotateState = false; mCallBack?.Invoke();
        }

        /// <summary>
        /// Cubic ease-in-out over 0..1: 0.25 maps to 0.0625 and 0.5 maps to 0.5.
        /// </summary>
        private static double InOutCubic(double x) { x *= 2; if (x < 1) return 0.5 * x * x * x; x -= 2; return 0.5 * (x * x * x + 2); }
    }

}
