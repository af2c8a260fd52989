/*
 * Shows currency amounts in text fields, either immediately or as a count that animates toward the
 * new value. CurrencyComponentBase lazily reads its host-wired text field and roll flag, formats
 * each value with NumberUtil, and runs at most one roll coroutine at a time, tracking the shown
 * value in mCur. CurrencyTextComponent holds a gold child, a diamond child and a phone-card child.
 * On each SetNum it hides all three, passes its own roll setting to the chosen child, sets that
 * child's amount and shows only that child. Gold amounts are first scaled by the session's
 * GoldScale.
 */
using System.Collections.Generic;
using Clone.Core.App.Numbers;
using Clone.Core.Chat.Messages;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    public abstract class CurrencyComponentBase : MonoBehaviour
    {
        /// <summary>
        /// Seconds. A roll moves at a constant rate chosen so the whole change takes about this
        /// long: going from 0 to 780 gives a step of 1000 per second, which finishes after about
        /// 0.78 s.
        /// </summary>
        public const float RollDuration = 0.78f;
        public const int FormatDecimal = 2;

        protected LuaHost mHost;
        protected TMP_Text mText;
        protected bool mUseRoll;
        double mCur;
        Coroutine mRoll;
        /// <summary>
        /// Applies only to the non-roll path; rolled text always uses Format with FormatDecimal.
        /// </summary>
        int mDecimalNum = FormatDecimal;

        public void SetDecimalNum(int num)
        {
            // A negative count is ignored and the previous setting kept.
            if (num < 0) return;
            mDecimalNum = num;
        }

        protected virtual void Awake()
        {
            mHost = GetComponent<LuaHost>();
            mUseRoll = mHost != null && mHost.Bool("useRollCom");
            mText = mHost != null ? mHost.Obj<TMP_Text>("currencyNumText") : null;
        }

        public void SetUseRollCom(bool use)
        {
            // Init is lazy because callers may reach this before the engine has run Awake on an
            // inactive object.
            if (mHost == null) Awake();
            mUseRoll = use;
        }

        protected void SetDisplay(double num, bool needRoll)
        {
            if (mHost == null) Awake();

            if (!mUseRoll)
            {
                SetText(mDecimalNum == FormatDecimal
                    ? Format(num)
                    : NumberUtil.Number2stringWithDecimal(NumberUtil.NumToFixed(num, 0).ToDouble(), mDecimalNum, 1000d, 1e6, 1e9));
                // Keeping mCur in step means a later roll starts from the value actually on
                // screen.
                mCur = num;
                return;
            }

            // Only one roll may write the text; the new roll starts from wherever mCur stopped.
            if (mRoll != null)
            {
                StopCoroutine(mRoll);
                mRoll = null;
            }

            // Coroutines cannot start on an inactive component, so in that case the value jumps
            // straight to the target.
            if (!needRoll || !isActiveAndEnabled)
            {
                mCur = num;
                SetText(Format(num));
                return;
            }

            mRoll = StartCoroutine(Roll(num));
        }

        System.Collections.IEnumerator Roll(double target)
        {
            // Units per second, from 100 to 256 the step is 200, so a 0.1 s frame moves mCur to
            // 120.
            double step = (target - mCur) / RollDuration;
            while (mCur != target)
            {
                mCur += step * Time.deltaTime;
                // Overshoot is clamped so the loop ends on exact equality; when mCur already
                // equals the target, the loop body never runs.
                if ((step >= 0 && mCur >= target) || (step < 0 && mCur <= target))
                    mCur = target;
                SetText(Format(mCur));
                yield return null;
            }
            mRoll = null;
        }

        static string Format(double v) =>
            NumberUtil.Number2stringWithDecimal(NumberUtil.NumToFixed(v, 0).ToDouble(), FormatDecimal, 1000d, 1e6, 1e9);

        public void SetText(string text)
        {
            // A row may set its amount while still inactive, before the engine's Awake ran.
            if (mHost == null) Awake();
            if (mText != null) mText.text = text;
        }
    }

    [PortOf("CurrencyTextComponent.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class CurrencyTextComponent : MonoBehaviour
    {
        const int TypeGold = 0;
        const int TypeDiamond = 1;
        const int TypePhoneCard = 7000;

        LuaHost mHost;
        bool mUseRollNumber;

        GoldTextComponent mGold;
        DiamondTextComponent mDiamond;
        PhoneTextComponent mPhone;

        void EnsureInit()
        {
            // mHost doubles as the init flag; if no host is found, init is retried on the next
            // call and the children stay null.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mUseRollNumber = mHost != null && mHost.Bool("useRollNumber");
            mGold = (GoldTextComponent)mHost?.Port<GoldTextComponent>("goldComponent");
            mDiamond = (DiamondTextComponent)mHost?.Port<DiamondTextComponent>("diamondComponent");
            mPhone = (PhoneTextComponent)mHost?.Port<PhoneTextComponent>("phoneCardComponent");
        }

        public GoldTextComponent GoldComponent { get { EnsureInit(); return mGold; } }
        public DiamondTextComponent DiamondComponent { get { EnsureInit(); return mDiamond; } }
        public PhoneTextComponent PhoneCardComponent { get { EnsureInit(); return mPhone; } }

        // Lua: SetDecimalNum(num) — fans out to all three child components.
        public void SetDecimalNum(int num)
        {
            EnsureInit();
            mGold?.SetDecimalNum(num);
            mDiamond?.SetDecimalNum(num);
            mPhone?.SetDecimalNum(num);
        }

        // Lua: SetDiamondNum(num, needRoll)
        public void SetDiamondNum(long num, bool needRoll = false) => SetNum(TypeDiamond, num, needRoll);

        // Lua: SetGoldNum(rawJQ, needRoll)
        public void SetGoldNum(long rawJQ, bool needRoll = false) => SetNum(TypeGold, rawJQ, needRoll);

        // Lua: SetPhoneCardNum(num, needRoll) — num is the raw balance, not /1000.
        public void SetPhoneCardNum(long num, bool needRoll = false) => SetNum(TypePhoneCard, num, needRoll);

        // Lua: SetNum(type, num, needRoll)
        public void SetNum(int type, long num, bool needRoll)
        {
            EnsureInit();
            // Hiding first guarantees at most one child is visible after the call.
            HideAllComp();

            // A diamond or phone-card type whose child is missing falls through to the gold branch
            // and is logged there as an unknown type.
            if (type == TypeDiamond && mDiamond != null)
            {
                // Pushing the parent's flag on every call overrides whatever roll setting the
                // child read from its own host.
                mDiamond.SetUseRollCom(mUseRollNumber);
                mDiamond.SetNum(num, needRoll);
                mDiamond.gameObject.SetActive(true);
                return;
            }

            if (type == TypePhoneCard && mPhone != null)
            {
                mPhone.SetUseRollCom(mUseRollNumber);
                mPhone.SetNum(num, needRoll);
                mPhone.gameObject.SetActive(true);
                return;
            }

            // Lua treats every non-diamond, non-phonecard type as gold (`if self[mcompKey] then`).
            if (mGold != null)
            {
                // Types other than gold are still shown as gold after the error is logged.
                if (type != TypeGold)
                    Debug.LogError("[Clone] CurrencyTextComponent: unknown currency type " + type);
                mGold.SetUseRollCom(mUseRollNumber);
                mGold.SetNum(num, needRoll);
                mGold.gameObject.SetActive(true);
            }
        }

        void HideAllComp()
        {
            if (mDiamond != null) mDiamond.gameObject.SetActive(false);
            if (mGold != null) mGold.gameObject.SetActive(false);
            if (mPhone != null) mPhone.gameObject.SetActive(false);
        }
    }

    [PortOf("DiamondTextComponent.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class DiamondTextComponent : CurrencyComponentBase
    {
        public void SetNum(long diamond, bool needRoll) => SetDisplay(diamond, needRoll);
    }

    [PortOf("GoldTextComponent.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class GoldTextComponent : CurrencyComponentBase
    {
        public void SetNum(long rawJQ, bool needRoll)
        {
            // Without a session, the scale falls back to 1.
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L;
            SetDisplay(NumberUtil.GetDisplayJQ(rawJQ, scale), needRoll);
        }

        public void SetNum(long rawJQ, bool needRoll, bool isAddGoldIcon, bool comma)
        {
            if (mHost == null) Awake();
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L;
            long display = NumberUtil.GetDisplayJQ(rawJQ, scale);
            // When rolling, the comma choice is ignored and SetDisplay's formatting applies.
            if (mUseRoll)
            {
                SetDisplay(display, needRoll);
                return;
            }
            // mCur is not updated on this path, so a later rolled SetDisplay starts from the last
            // value set through SetDisplay.
            SetText(comma ? NumberUtil.GetCommaString(display) : NumberUtil.Number2stringWithDecimal(display, 2));
        }
    }
}
