/*
 * Plays a simple tween on a transform or UI graphic without a tween library. Create reads the
 * target's starting value once. Restart rewinds the clock by the delay. Each Update turns elapsed
 * time into a loop index and a phase within that loop, and EndPhase eases the phase. Apply blends
 * start and end by the eased value and writes the result through WriteV3 or straight onto the
 * graphic's color. The start values are captured only once, so a later Restart tweens from the
 * values captured first, not from the current ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    public class CloneDOTweenAnimation : MonoBehaviour
    {
        public int   animationType = 1;   // 1 Move, 2 LocalMove, 3 Rotate, 5 Scale, 6 Color, 7 Fade
        public Component target;
        public float duration = 1f;
        public float delay;
        public int   easeType = 6;        // OutQuad
        /// <summary>
        /// Negative values loop forever; 0 ends on the first update after the delay.
        /// </summary>
        public int   loops = 1;
        public int   loopType;            // 0 Restart, 1 Yoyo, 2 Incremental
        public bool  autoPlay = true;
        public bool  isRelative;
        public bool  isFrom;
        public bool  isIndependentUpdate;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        public float endValueFloat;
        // Custom ease curve and direct rotation options:
        public bool  exactEase;        // use easeCurve when easeType == EaseCustom
        public AnimationCurve easeCurve;
        public int   rotationMode;     // 1 = write the transform rotation directly

        public const int TypeMove = 1, TypeLocalMove = 2, TypeRotate = 3, TypeScale = 5, TypeColor = 6, TypeFade = 7;
        public const int EaseCustom = 37;
        public const int LoopRestart = 0, LoopYoyo = 1, LoopIncremental = 2;

        /// <summary>
        /// Set only in Create, which mCreated guards, so these hold the values from the first
        /// Create.
        /// </summary>
        Vector3 mFrom;
        Color mFromColor;
        /// <summary>
        /// Elapsed tween time in seconds; it is negative while the delay runs.
        /// </summary>
        float mT;
        bool mPlaying;
        bool mCreated;

        void Awake()
        {
            Create();
        }

        void Create()
        {
            if (mCreated) return;
            mCreated = true;
            if (target == null) target = transform;
            // Color and fade only work on a Graphic; with exactEase on, a Transform target is
            // swapped for a Graphic on the same object.
            if (exactEase && (animationType == TypeColor || animationType == TypeFade) && !(target is Graphic))
            {
                var t = target as Transform;
                if (t != null)
                {
                    var g = t.GetComponent<Graphic>();
                    if (g != null) target = g;
                }
            }
            // ReadV3 gives zero for color and fade; those use mFromColor instead.
            mFrom = ReadV3();
            var graphic = target as Graphic;
            if (graphic != null) mFromColor = graphic.color;
        }

        void OnEnable()
        {
            // Each enable restarts from the captured start; without autoPlay a re-enabled tween
            // stays stopped.
            if (autoPlay) Restart();
        }

        void OnDisable()
        {
            mPlaying = false;
        }

        public void Restart()
        {
            Create();
            // Example: delay 0.5 sets mT to -0.5, and Update waits until it climbs back to 0.
            mT = -delay;
            mPlaying = true;
            // Snaps to the start pose at once, even during the delay; with isFrom that pose is the
            // end value.
            Apply(0f);
        }

        void Update()
        {
            // A zero or negative duration leaves the tween frozen at the pose set by Restart.
            if (!mPlaying || duration <= 0f) return;
            mT += isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (mT < 0f) return;
            // Example: duration 2 and mT 5.2 give loop 2 and local phase 0.6.
            int loop = (int)(mT / duration);
            // Example: loops 3 and mT 6.1 give loop 3, so the tween stops and applies loop 2 at
            // phase 1.
            if (loops >= 0 && loop >= loops) { mPlaying = false; Apply(EndPhase(loops - 1, 1f), loops - 1); return; }
            float local = (mT - loop * duration) / duration;
            Apply(EndPhase(loop, local), loop);
        }

        float EndPhase(int loop, float local)
        {
            // Odd yoyo loops run backward: local 0.3 becomes 0.7.
            if (loopType == LoopYoyo && (loop & 1) == 1) local = 1f - local;
            // The curve is used only when exactEase is on, easeType is EaseCustom and the curve
            // has keys; otherwise id 37 falls through to OutQuad in Ease.
            if (exactEase && easeType == EaseCustom && easeCurve != null && easeCurve.length > 0)
                return easeCurve.Evaluate(Mathf.Clamp01(local));
            return Ease(easeType, Mathf.Clamp01(local));
        }

        void Apply(float k, int loop = 0)
        {
            // With isRelative, endValueV3 is an offset from the captured start.
            var absolute = isRelative ? mFrom + endValueV3 : endValueV3;
            // isFrom swaps the ends, so the tween runs from the end value back to the captured
            // start.
            Vector3 start = isFrom ? absolute : mFrom;
            Vector3 end = isFrom ? mFrom : absolute;
            // Example: start 0 and end 10 on x in loop 2 shift by 20, so that loop runs from 20 to
            // 30.
            if (loopType == LoopIncremental && loop > 0)
            {
                Vector3 delta = end - start;
                start += delta * loop;
                end += delta * loop;
            }
            switch (animationType)
            {
                case TypeMove:
                case TypeLocalMove:
                case TypeScale:
                    // Unclamped lerp lets easing values outside 0..1 overshoot the ends.
                    WriteV3(Vector3.LerpUnclamped(start, end, k));
                    break;
                case TypeRotate:
                    // Rotation is written only when exactEase is on and rotationMode is 1;
                    // otherwise a rotate tween leaves the transform untouched.
                    if (exactEase && rotationMode == 1)
                    {
                        var xf = (target as Transform) ?? transform;
                        xf.rotation = Quaternion.Euler(Vector3.LerpUnclamped(start, end, k));
                    }
                    break;
                case TypeColor:
                    var g = target as Graphic;
                    // Color ignores isRelative and incremental loops.
                    if (g != null) g.color = Color.LerpUnclamped(isFrom ? endValueColor : mFromColor, isFrom ? mFromColor : endValueColor, k);
                    break;
                case TypeFade:
                    var gg = target as Graphic;
                    if (gg != null)
                    {
                        var c = gg.color;
                        // Only alpha changes; the graphic's current RGB is kept.
                        c.a = Mathf.LerpUnclamped(isFrom ? endValueFloat : mFromColor.a, isFrom ? mFromColor.a : endValueFloat, k);
                        gg.color = c;
                    }
                    break;
            }
        }

        Vector3 ReadV3()
        {
            var t = (target as Transform) ?? transform;
            switch (animationType)
            {
                case TypeMove:
                    var rt = t as RectTransform;
                    // ReadV3 and WriteV3 must choose the same property; RectTransforms use
                    // anchored position, others use world position.
                    return rt != null ? rt.anchoredPosition3D : t.position;
                case TypeLocalMove:
                    return t.localPosition;
                case TypeScale:
                    return t.localScale;
                case TypeRotate:
                    return t.eulerAngles;
            }
            return Vector3.zero;
        }

        void WriteV3(Vector3 v)
        {
            var t = (target as Transform) ?? transform;
            switch (animationType)
            {
                case TypeMove:
                    var rt = t as RectTransform;
                    if (rt != null) rt.anchoredPosition3D = v; else t.position = v;
                    break;
                case TypeLocalMove:
                    t.localPosition = v;
                    break;
                case TypeScale:
                    t.localScale = v;
                    break;
                case TypeRotate:
                    break;
            }
        }

        /// <summary>DOTween-style ease functions selected by ease id.</summary>
        public static float Ease(int ease, float t)
        {
            // Ids outside 0 to 9 fall back to OutQuad. Example: OutQuad at t 0.5 gives 0.75.
            switch (ease)
            {
                case 1: return t;                                              // Linear
                case 2: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);            // InSine
                case 3: return Mathf.Sin(t * Mathf.PI * 0.5f);                 // OutSine
                case 4: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);         // InOutSine
                case 5: return t * t;                                          // InQuad
                case 6: case 0: return -t * (t - 2f);                          // OutQuad / Unset default
                // At t 0.5 the second branch gives -1 + 3 × 0.5 = 0.5, so both halves meet.
                case 7: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;// InOutQuad
                case 8: return t * t * t;                                      // InCubic
                case 9: float u = t - 1f; return u * u * u + 1f;               // OutCubic
            }
            return -t * (t - 2f);
        }
    }
}
