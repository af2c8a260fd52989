/*
 * Moves every live particle along a spline according to how much of its lifetime has passed, each
 * fixed step. Relaxed mode adds only the change in the spline point since the previous step, so
 * the particle keeps its own motion. Strict mode puts the particle exactly on the curve. The
 * spline start is subtracted so the path begins at the emitter. OnFlyEnd fires once per enable, on
 * the first step that finds no live particles.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Clone.Runtime.Windows
{
    [RequireComponent(typeof(ParticleSystem))]
    public class CloneParticlesFollowBezier : MonoBehaviour
    {
        public enum FollowMode { Relaxed = 0, Strict = 1 }

        /// <summary>
        /// Upper bound on how far the particle buffer may grow.
        /// </summary>
        private const int MaxParticleCount = 25000;

        public CloneBezierSpline spline;
        public FollowMode followMode;
        public UnityEvent OnFlyEnd = new UnityEvent();

        /// <summary>
        /// Copied once in Awake; reads through it reach the live system, so changes to maxParticles
        /// and the simulation space are seen later.
        /// </summary>
        private ParticleSystem.MainModule mMain;
        private ParticleSystem mPs;
        private Transform mTransform;
        private bool mIsCompleted;
        /// <summary>
        /// Relaxed only: Custom1 holds each particle's last spline point, and w = 1 marks that a
        /// point has been recorded.
        /// </summary>
        private System.Collections.Generic.List<Vector4> mData;
        private ParticleSystem.Particle[] mParticles;

        private void Awake()
        {
            mTransform = transform;
            mPs = GetComponent<ParticleSystem>();
            mMain = mPs.main;
            mParticles = new ParticleSystem.Particle[mMain.maxParticles];
            if (followMode == FollowMode.Relaxed)
                mData = new System.Collections.Generic.List<Vector4>(mParticles.Length);
        }

        private void OnEnable() { mIsCompleted = false; }

        private void FixedUpdate()
        {
            if (spline == null || mPs == null) return;
            // Grows the buffer when maxParticles is raised after Awake, up to the cap; it never
            // shrinks.
            if (mParticles.Length < mMain.maxParticles && mParticles.Length < MaxParticleCount)
                System.Array.Resize(ref mParticles, Mathf.Min(mMain.maxParticles, MaxParticleCount));

            bool localPos = mMain.simulationSpace != ParticleSystemSimulationSpace.World;
            int count = mPs.GetParticles(mParticles);
            Vector3 basePoint = spline.GetPoint(0f);

            if (followMode == FollowMode.Relaxed)
            {
                if (mData == null) mData = new System.Collections.Generic.List<Vector4>(mParticles.Length);
                mPs.GetCustomParticleData(mData, ParticleSystemCustomData.Custom1);
                for (int i = 0; i < count; i++)
                {
                    Vector4 d = mData[i];
                    // The age fraction is the spline parameter. For example, a startLifetime of 2
                    // with 0.5 remaining gives t = 0.75.
                    Vector3 curve = spline.GetPoint(1f - mParticles[i].remainingLifetime / mParticles[i].startLifetime);
                    if (!localPos) curve = mTransform.TransformPoint(curve - basePoint);
                    // When w is zero the particle is new, so this step only records the point and
                    // leaves the particle where it was emitted.
                    if (d.w != 0f) mParticles[i].position += curve - (Vector3)d;
                    d = curve;
                    d.w = 1f;
                    mData[i] = d;
                }
                mPs.SetCustomParticleData(mData, ParticleSystemCustomData.Custom1);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    Vector3 curve = spline.GetPoint(1f - mParticles[i].remainingLifetime / mParticles[i].startLifetime) - basePoint;
                    if (!localPos) curve = mTransform.TransformPoint(curve);
                    mParticles[i].position = curve;
                }
            }

            mPs.SetParticles(mParticles, count);
            // mIsCompleted is reset in OnEnable, so the event can fire again after the object is
            // re-enabled.
            if (!mIsCompleted && count == 0)
            {
                mIsCompleted = true;
                if (OnFlyEnd != null) OnFlyEnd.Invoke();
            }
        }
    }
}
