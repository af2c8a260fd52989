using System.Collections;
using Clone.Core.App.Numbers;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// 快速滚动数字显示 — port of BetterRollNumber.lua.
    ///
    /// Rolls the displayed number towards a target over a duration (or at
    /// rangePerSecond), writing the text each step.
    /// yieldTime 0 -> no WaitForSeconds, one coroutine that clears its own
    /// handle at the end.
    /// </summary>
    [PortOf("BetterRollNumber.lua")]
    public class BetterRollNumber : MonoBehaviour
    {
        private TMPro.TMP_Text txt;
        private float duration;
        private float rangePerSecond;
        private float yieldTime;

        /// <summary>SetFnSetText hook; null -> the default NumToFixed(curNum, 0).</summary>
        private System.Func<double, string> mFnSetText;

        private double mTarget;
        private double mCurNum;
        private double mTimeLeft;
        private Coroutine mCo;
        private System.Action mOnRollEnd;
        private WaitForSeconds mWait;
        private bool mInit;

        private void Init()
        {
            if (mInit)
            {
                return;
            }
            mInit = true;
            LuaHost h = LuaHost.Of(this);
            // Local helper that reads a float parameter, or 0 when the host has no parameter with
            // that name.
            float F(string n) { LuaParam p = h.Get(n); return p != null ? p.floatVal : 0f; }
            if (h == null)
            {
                return;
            }
            txt = h.Obj<TMPro.TMP_Text>("txt");
            // falls back to the object's own text component
            if (txt == null)
            {
                txt = GetComponent<TMPro.TMP_Text>();
            }
            duration = F("duration");              // missing params read as 0
            rangePerSecond = F("rangePerSecond");
            yieldTime = F("yieldTime");
        }

        private void Awake()
        {
            Init();
        }

        private void OnEnable()
        {
            Init();
            // Restarts an unfinished roll when the object is re-enabled; deactivating it stops the
            // coroutine.
            DoRoll();
        }

        /// <summary>BetterRollNumber.lua IsRolling.</summary>
        public bool IsRolling()
        {
            return mCo != null;
        }

        private object GetWait()
        {
            if (yieldTime > 0f)
            {
                if (mWait == null)
                {
                    // The WaitForSeconds is cached on first use, so a yieldTime changed later has
                    // no effect.
                    mWait = new WaitForSeconds(yieldTime);
                }
                return mWait;
            }
            return null; // next frame
        }

        /// <summary>BetterRollNumber.lua Add — rolls to the current target plus num.</summary>
        public void Add(double num)
        {
            // Rolls on from the current target, not the displayed value. Two quick Add(10) calls
            // from a target of 0 end at 20.
            Roll(num + mTarget, false);
        }

        /// <summary>BetterRollNumber.lua Roll — returns the roll's time.</summary>
        public double Roll(double num, bool fromZero = false)
        {
            Init();
            mTarget = num;
            if (fromZero)
            {
                // With fromZero false, the roll continues from whatever value is currently
                // displayed.
                mCurNum = 0;
            }
            mTimeLeft = duration;
            if (rangePerSecond > 0f)
            {
                // The speed setting overrides the duration. For example, going from 100 to 400 at
                // 150 per second takes 2 seconds. Rolling down gives a negative time, and then
                // nothing rolls.
                mTimeLeft = (mTarget - mCurNum) / rangePerSecond;
            }
            DoRoll();
            // If the time is 0 or less, the text is not updated and the end callback does not
            // fire; call Set if the value must show.
            return mTimeLeft;
        }

        /// <summary>BetterRollNumber.lua Set — stops the roll and writes the text.</summary>
        public void Set(double num)
        {
            mTarget = num;
            mCurNum = num;
            mTimeLeft = 0;
            StopRoll();
            SetText();
        }

        /// <summary>BetterRollNumber.lua SetFnSetText.</summary>
        public void SetFnSetText(System.Func<double, string> fn)
        {
            mFnSetText = fn;
        }

        /// <summary>BetterRollNumber.lua SetEndCb.</summary>
        public void SetEndCb(System.Action cb)
        {
            mOnRollEnd = cb;
        }

        /// <summary>BetterRollNumber.lua SetText.</summary>
        private void SetText()
        {
            if (txt == null)
            {
                return;
            }
            txt.text = mFnSetText != null ? mFnSetText(mCurNum) : NumberUtil.NumToFixed(mCurNum, 0).ToString();
        }

        private void StopRoll()
        {
            if (mCo != null)
            {
                StopCoroutine(mCo);
            }
            mCo = null;
        }

        private void DoRoll()
        {
            // An inactive object cannot start a coroutine; OnEnable runs this again later.
            if (mTimeLeft <= 0 || !gameObject.activeInHierarchy)
            {
                return;
            }
            StopRoll();
            mCo = StartCoroutine(RollCo());
        }

        private IEnumerator RollCo()
        {
            // Step is a rate per second. The last frame snaps to the target so overshoot never
            // shows.
            double step = (mTarget - mCurNum) / mTimeLeft;
            double pre = Time.time;
            while (true)
            {
                double now = Time.time;
                mCurNum += step * (now - pre);
                mTimeLeft -= now - pre;
                if (mTimeLeft <= 0)
                {
                    mCurNum = mTarget;
                }
                SetText();
                if (mTimeLeft <= 0)
                {
                    break;
                }
                pre = now;
                yield return GetWait();
            }
            OnRollEnd();
        }

        /// <summary>BetterRollNumber.lua DoRollEnd.</summary>
        private void OnRollEnd()
        {
            mCo = null;
            mOnRollEnd?.Invoke();
        }

        /// <summary>BetterRollNumber.lua Complete — a no-op once the roll has finished.</summary>
        public void Complete()
        {
            // Only a roll with time left can be completed, so the end callback never fires twice.
            if (mTimeLeft <= 0)
            {
                return;
            }
            Set(mTarget);
            // Set clears mCo and then this call invokes the end callback, which the stopped
            // coroutine would never reach.
            OnRollEnd();
        }

        /// <summary>BetterRollNumber.lua GetTargetNum — the final / latest target.</summary>
        public double GetTargetNum()
        {
            return mTarget;
        }

        /// <summary>The displayed value so far.</summary>
        public double Current => mCurNum;
    }
}
