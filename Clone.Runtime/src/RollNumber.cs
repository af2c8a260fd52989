/*
 * Rolls a label's number toward a target value. Init runs from Awake or the first SetNum, reads
 * tunables from the LuaHost and finds a TMP_Text, or a Text if there is none. SetNum either snaps
 * to the target or starts a coroutine that moves the current value at a fixed rate until it
 * reaches the target. StopRoll and OnDisable end the roll. Text is produced by FnSetText or by
 * NumberUtil formatting.
 */
using System;
using System.Collections;
using Clone.Core.App.Numbers;
using Object = UnityEngine.Object;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// <summary>Tweens a displayed number toward a target.</summary>
    [PortOf("RollNumber.lua"), RequireComponent(typeof(LuaHost))]
    public class RollNumber : MonoBehaviour
    {
        // Tunables are read from the attached LuaHost; a missing host or key yields zero.
        float mDuration, mRangePerSecond, mMinDuration, mMaxDuration;
        /// <summary>
        /// Seconds between roll updates; zero or less updates every frame.
        /// </summary>
        float mYieldTime;
        bool  mDynamicTime, mFormat;
        int   mDecimal, mFormatDecimal;
        /// <summary>
        /// Guards Init so a SetNum call before Awake still reads the tunables.
        /// </summary>
        bool  mInit;

        void Awake() { Init(); }
        void Init()
        {
            if (mInit) return;
            mInit = true;
            var h = GetComponent<LuaHost>();
            float F(string n) { var p = h != null ? h.Get(n) : null; return p != null ? p.floatVal : 0f; }
            mDuration        = F("duration");
            // The fallback of 1 keeps the division in StartRoll from using zero.
            mRangePerSecond  = F("rangePerSecond"); if (mRangePerSecond <= 0) mRangePerSecond = 1;
            mMinDuration     = F("minDuration");    if (mMinDuration <= 0)   mMinDuration = 1;
            // With no maximum set, the duration is unbounded.
            mMaxDuration     = F("maxDuration");    if (mMaxDuration <= 0)   mMaxDuration = float.MaxValue;
            mYieldTime       = F("yieldTime");
            mDynamicTime     = h != null && h.Bool("dynamicTime");
            mFormat          = h != null && h.Bool("format");
            mDecimal         = h != null ? Math.Max(0, h.Int("decimal", 0)) : 0;
            mFormatDecimal   = h != null ? h.Int("formatDecimal", 0) : 0;
            if (mFormatDecimal <= 0) mFormatDecimal = 2;
            mTmp = GetComponent<TMP_Text>();
            // TMP_Text takes precedence; Text is looked up only when there is no TMP_Text.
            if (mTmp == null) mText = GetComponent<Text>();
        }

        Coroutine mRollCo;
        TMP_Text  mTmp;
        Text      mText;

        double mTarget;
        /// <summary>
        /// Null until the first SetNum; CurrentNum reports -1 until then.
        /// </summary>
        double? mCur;

        /// <summary>Formatting delegate, same contract as Lua's FnSetText.</summary>
        public Func<double, string> FnSetText;

        void OnDisable()
        {
            StopRoll(true);
        }

        /// <summary>Sets the number; needRoll is ignored while disabled.</summary>
        public void SetNum(double num, bool needRoll)
        {
            Init();
            // On the first call mTarget is still 0, so SetNum(500, true) rolls up from 0.
            if (mCur == null) mCur = mTarget; // fresh number adopts target
            mTarget = num;
            // Coroutines cannot be started on an inactive object, so a disabled component always
            // snaps.
            if (!needRoll || !isActiveAndEnabled)
            {
                StopRoll(false);
                mCur = mTarget;
                SetText(mTarget);
                return;
            }
            StartRoll();
        }

        public double TargetNum { get { return mTarget; } }
        public double CurrentNum { get { return mCur ?? -1; } }

        string DefaultFnSetText(double num)
        {
            if (mFormat)
                return NumberUtil.Number2stringWithDecimal(NumberUtil.NumToFixed(num, 0).ToDouble(), mFormatDecimal, 1e3, 1e6, 1e9);
            return NumberUtil.NumToFixed(num, mDecimal).ToString();
        }

        void SetText(double num)
        {
            string s = FnSetText != null ? FnSetText(num) : DefaultFnSetText(num);
            if (mTmp != null) mTmp.text = s;
            else if (mText != null) mText.text = s;
        }

        void StartRoll()
        {
            double duration = mDuration;
            if (mDynamicTime)
            {
                // Example: rolling from 0 to 500 at 100 per second takes 5 s, then is clamped to
                // the minimum and maximum.
                duration = Math.Abs(mTarget - mCur.Value) / mRangePerSecond;
                duration = Math.Max(duration, mMinDuration);
                duration = Math.Min(duration, mMaxDuration);
            }
            // A tiny duration makes the step so large that the first tick reaches the target.
            if (duration <= 0d) duration = 1e-06d;
            // Units per second; the sign gives the direction.
            double step = (mTarget - mCur.Value) / duration;
            // A new roll replaces a running one and continues from the current value.
            if (mRollCo != null) StopCoroutine(mRollCo);
            mRollCo = StartCoroutine(Roll(step));
        }

        IEnumerator Roll(double step)
        {
            float last = Time.time;
            // Yielding null waits one frame.
            var wait = mYieldTime > 0f ? new WaitForSeconds(mYieldTime) : null;
            while (Math.Abs(mCur.Value - mTarget) >= 0.001d)
            {
                yield return wait;
                // Uses scaled Time.time, so the roll pauses while timeScale is 0.
                mCur = mCur.Value + step * (Time.time - last);
                last = Time.time;
                // Example: step 100, current 505 and target 500 give 100 × 5 ≥ 0, so the value
                // snaps to 500.
                if (step * (mCur.Value - mTarget) >= 0d) mCur = mTarget; // clamp on cross
                SetText(mCur.Value);
            }
            mRollCo = null;
        }

        /// <summary>Stop the current roll; complete snaps the display to the target.</summary>
        public void StopRoll(bool complete)
        {
            // Does nothing when no roll is running, so a disable after a finished roll leaves the
            // text as it is.
            if (mRollCo == null) return;
            StopCoroutine(mRollCo);
            mRollCo = null;
            if (complete)
            {
                mCur = mTarget;
                SetText(mTarget);
            }
        }
    }
}
