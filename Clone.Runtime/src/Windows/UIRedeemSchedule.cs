/*
 * Shows a redeem item's inventory progress as a fill bar with a percentage and a tip line. Below
 * that it shows either the current stock count or, when there is no stock, a realtime countdown
 * toward DataCenterRedeem's next time. SetInfo stores the item, decides visibility through
 * RedeemRules and refreshes the display, and the period-inventory event repeats that check on
 * later changes. The start, stop and enable paths share one coroutine handle, mCountdownCo, so at
 * most one countdown writes the number text at a time.
 */
using System.Collections;
using System.Globalization;
using Clone.Core.App.Redeem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    [PortOf("UIRedeemSchedule.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemSchedule : MonoBehaviour
    {
        private LuaHost mHost;

        private Image mImgSchedule;
        private TMP_Text mTxtSchedule;
        private TMP_Text mTxtTips;
        private TMP_Text mTxtNum;

        private DataRedeem mData;
        private Coroutine mCountdownCo;

        /// <summary>
        /// Resolves the bound UI references once; SetInfo calls it too because it can run before
        /// Awake when the object starts inactive.
        /// </summary>
        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mImgSchedule = mHost.Obj<Image>("imgSchedule");
            mTxtSchedule = mHost.Obj<TMP_Text>("txtSchedule");
            mTxtTips = mHost.Obj<TMP_Text>("txtTips");
            mTxtNum = mHost.Obj<TMP_Text>("txtNum");
        }

        private void Awake()
        {
            EnsureInit();
            // The subscription lasts for the component's lifetime, and OnDestroy removes it so the
            // static DataCenterRedeem stops calling back into a destroyed widget.
            DataCenterRedeem.AddOnPeriodInventoryChange(OnPeriodInventoryChange);
        }

        private void OnDestroy()
        {
            DataCenterRedeem.RemoveOnPeriodInventoryChange(OnPeriodInventoryChange);
        }

        // ----- public API -----

        public void SetInfo(DataRedeem data)
        {
            EnsureInit();
            mData = data;

            bool active = GetSelfActive();
            // Deactivating fires OnDisable, which stops any countdown; activating fires OnEnable,
            // which may start one that RefreshDisplay then restarts.
            gameObject.SetActive(active);
            if (active)
            {
                RefreshDisplay(data.GetControlId());
            }
        }

        // ----- internals -----

        /// <summary>Determines whether this widget should show. Delegates to <see cref="RedeemRules.ScheduleActive"/> for the branch logic and passes the value sources.</summary>
        private bool GetSelfActive()
        {
            return RedeemRules.ScheduleActive(
                DataCenterRedeem.GetOpenPeriodLimit(), DataCenterRedeem.ContainsControlId(mData.GetControlId()),
                DataCenterRedeem.GetHistoryOrderCount(), mData.IsFirstShowTimeLimit());
        }

        /// <summary>
        /// Inventory presence is read once so the tip and the number area agree on the same state.
        /// </summary>
        private void RefreshDisplay(long controlId)
        {
            bool hasInventory = DataCenterRedeem.HasInventory(controlId);
            SetSchedule(controlId);
            SetTips(hasInventory);
            SetNum(hasInventory, controlId);
        }

        private void SetSchedule(long controlId)
        {
            // A missing max or current inventory counts as 0 before RedeemRules computes the fill.
            double fill = RedeemRules.ScheduleFill(
                DataCenterRedeem.GetMaxInventory(controlId) ?? 0, DataCenterRedeem.GetCurInventory(controlId) ?? 0);
            if (mImgSchedule != null)
                mImgSchedule.fillAmount = (float)fill;
            if (mTxtSchedule != null)
                mTxtSchedule.text = RedeemRules.SchedulePercentText(fill);
        }

        private void SetTips(bool hasInventory)
        {
            if (mTxtTips != null)
                mTxtTips.text = Lang.Tr(hasInventory ? "剩余订单" : "新增加订单");
        }

        private void SetNum(bool hasInventory, long controlId)
        {
            if (hasInventory)
            {
                // The countdown is stopped first so a running coroutine cannot later overwrite the
                // stock count.
                StopCountDown();
                if (mTxtNum != null)
                    mTxtNum.text = (DataCenterRedeem.GetCurInventory(controlId) ?? 0)
                        .ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                double nextTime = DataCenterRedeem.GetNextTimeSeconds();
                // This is the seconds elapsed since UIRedeemWindow.OnShow stored its open time, so
                // the countdown is nextTime minus that; for example, nextTime 120, open time 30
                // and realtimeSinceStartup 50 give now 20 and a 100-second countdown.
                double now = Time.realtimeSinceStartup - DataCenterRedeem.GetOpenWindowTime();
                StartCountDown(nextTime - now);
            }
        }

        private void StartCountDown(double count)
        {
            StopCountDown();
            // No coroutine is started while the widget is inactive or disabled; the handle stays
            // null so OnEnable can start the countdown later.
            if (!isActiveAndEnabled) return;
            mCountdownCo = StartCoroutine(CountDown(count));
        }

        /// Fires once a second (realtime) and updates the HH:MM:SS clock until it reaches zero.
        private IEnumerator CountDown(double count)
        {
            var delay = new WaitForSecondsRealtime(1f);
            // Whole seconds are subtracted, so a start of 2.5 shows 2.5, 1.5 and 0.5, then exits
            // and leaves the last shown value on screen.
            while (count > 0d)
            {
                if (mTxtNum != null)
                    mTxtNum.text = RedeemRules.Second2HHMMSS(count, ":");
                count -= 1;
                yield return delay;
            }

            // Clearing the handle lets OnEnable and StopCountDown treat the countdown as finished.
            mCountdownCo = null;
        }

        private void StopCountDown()
        {
            if (mCountdownCo != null)
            {
                StopCoroutine(mCountdownCo);
                mCountdownCo = null;
            }
        }

        private void OnEnable()
        {
            // After a re-enable, the countdown restarts only when the widget should show, the item
            // has no inventory and no countdown is still running.
            if (mData != null && GetSelfActive() && !DataCenterRedeem.HasInventory(mData.GetControlId()))
            {
                if (mCountdownCo == null)
                {
                    SetNum(false, mData.GetControlId());
                }
            }
        }

        private void OnDisable()
        {
            // Deactivating the object already stops the countdown; stopping it here also covers a
            // disabled component, and dropping the handle lets OnEnable start it again.
            StopCountDown();
        }

        private void OnPeriodInventoryChange()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null; the
            // check also skips events that arrive before SetInfo.
            if (this == null || mData == null) return;
            bool active = GetSelfActive();
            gameObject.SetActive(active);
            // Visibility is updated for every item, but the display is refreshed only when the
            // exchange type is non-zero.
            if (active && mData.GetExchangeType() != 0)
            {
                RefreshDisplay(mData.GetControlId());
            }
        }
    }
}
