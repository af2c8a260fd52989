/*
 * Drives one cashout catalogue row. SetDateRedeem stores a DataRedeem and fills its price texts,
 * icons and schedule. A click runs a chain of checks (precondition rules, the partner-exchange
 * prompt, the period inventory) before exchanging. Prop id 0 rows confirm a coin exchange. Prop id
 * 7000 rows either offer to reuse the last phone number or open the request window. Cached view
 * references are loaded lazily by EnsureInit, which both entry points call first.
 */
#nullable disable
using System;

using System.Text;
using Clone.Core.App.Account;
using Clone.Core.App.Numbers;
using Clone.Core.App.Redeem;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>LuaPackage/UI/UIRedeem.lua</c> — cashout catalogue row.
    /// </summary>
    [PortOf("UIRedeem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeem : MonoBehaviour, IClickHandler
    {
        LuaHost mHost;
        DataRedeem mData;
        GameObject mIcon;
        GameObject mCoinImg;
        GameObject mIconObj;
        GameObject mAni;
        /// <summary>
        /// Declared as Component so it can hold either type. Later code checks the real type with a
        /// pattern match before using it.
        /// </summary>
        Component mCoinNum;   // GoldTextComponent
        Component mPropNum;   // TMP_Text
        TMP_Text mTicketText;
        TMP_Text mXJText;
        UIRedeemSchedule mSchedule;

        /// <summary>
        /// mHost doubles as the "already initialised" flag, so the lookups run only once per
        /// component.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null)
                return;
            mHost = LuaHost.Of(this);
            mIcon = mHost.Go("icon");
            // coinNumText is GoldTextComponent port; propNumText is TMP_Text.
            mCoinNum = mHost.Port<GoldTextComponent>("coinNumText");
            mPropNum = mHost.Obj<TMP_Text>("propNumText");
            mTicketText = mHost.Obj<TMP_Text>("ticketText");
            mCoinImg = mHost.Go("coinImg");
            mIconObj = mHost.Go("iconObj");
            mXJText = mHost.Obj<TMP_Text>("XJText");
            mAni = mHost.Go("aniTransform");
            mSchedule = mHost.Port<UIRedeemSchedule>("schedule");
        }

        public DataRedeem Data => mData;

        public void SetDateRedeem(DataRedeem data)
        {
            EnsureInit();
            // A null row is logged and ignored, and the previous mData stays in place.
            if (data == null)
            {
                Debug.LogError("[Clone redeem] an empty redeem row was added");
                return;
            }
            mData = data;
            SetText(data);
            SetSprite(data);
            if (mSchedule != null)
                mSchedule.SetInfo(data);
        }

        // ------------------------------------------------------------------

        void SetSprite(DataRedeem data)
        {
            long propId = data.GetPropId();
            bool isCoin = propId == 0;
            if (mCoinImg != null)
                mCoinImg.SetActive(isCoin);
            // Only prop id 7000 shows the icon object and loads an atlas sprite from the operator
            // id. The scale of 0.9 or 0.8 is set only when the animation object exists.
            bool isCard = propId == 7000;
            if (mIconObj != null)
                mIconObj.SetActive(isCard);

            if (isCard)
            {
                RedeemIcon.LoadAtlasIcon(mIcon,
                    RedeemRules.CardSpriteName(data.GetOperatorId()));
                if (mAni != null)
                    mAni.transform.localScale = Vector3.one * 0.9f;
            }
            else if (mAni != null)
            {
                mAni.transform.localScale = Vector3.one * 0.8f;
            }
        }

        void SetText(DataRedeem data)
        {
            long propId = data.GetPropId();
            // Both number parents are hidden first, so a prop id other than 0 or 7000 leaves both
            // hidden and logs an error.
            SetParentActive(mCoinNum, false);
            SetParentActive(mPropNum, false);

            var origin = NumberUtil.Number2stringWithDecimal(
                data.GetOriginPropNum(), 2);

            if (propId == 0)
            {
                SetParentActive(mCoinNum, true);
                // With no session the scale falls back to 1 before the amount is converted for
                // display.
                var scale = CloneApp.Session != null
                    ? CloneApp.Session.GoldScale : 1L;
                var jq = NumberUtil.GetDisplayJQ(data.GetOriginPropNum(), scale);
                if (mCoinNum is GoldTextComponent coin)
                    coin.SetText(
                        NumberUtil.Number2stringWithDecimal(jq, 2)
                        + "<sprite name=\"gold\">");
            }
            else if (propId == 7000)
            {
                SetParentActive(mPropNum, true);
                if (mPropNum is TMP_Text t)
                    t.text = origin + " " + DataCenterRedeem
                        .GetCurrencySymbol();
            }
            else
            {
                Debug.LogError("[Clone redeem] wrong propId " + propId);
            }

            if (mXJText != null)
            {
                // The extra origin-amount text shows only for operator id 34, but its text is set
                // for every row.
                mXJText.gameObject.SetActive(data.GetOperatorId() == 34);
                mXJText.text = origin;
            }

            if (mTicketText != null)
                mTicketText.text = NumberUtil.Number2stringWithDecimal(
                    data.GetRealPrice(), 2);
        }

        // Lua toggled the *parent* of the port component's game object.
        static void SetParentActive(Component component, bool active)
        {
            if (component != null && component.transform.parent != null)
                component.transform.parent.gameObject.SetActive(active);
        }

        // ------------------------------------------------------------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClick")
                OnClick();
        }

        public void OnClick()
        {
            EnsureInit();
            // The checks run in order and the first one that returns stops the chain.
            // IsShowOfficialGuide always returns false, so in practice the path runs from the
            // precondition to the partner prompt to Exchange.
            if (mData == null)
                return;
            if (!PreconditionExchange())
                return;
            if (IsShowOfficialGuide())
                return;
            if (TipsPartnerExchangeRedeem())
                return;
            Exchange();
        }

        /// <summary>
        /// Returns true whenever it shows the prompt. The click chain then stops, and Exchange runs
        /// only from the prompt's confirm callback. The cancel callback does nothing.
        /// </summary>
        bool TipsPartnerExchangeRedeem()
        {
            if (mData.GetExchangeType() != 2)
                return false;
            if (!DataCenterRedeem.GetOpenExchangeGuidePartner())
                return false;
            WindowApi.ShowAlert(
                Lang.Tr("直接兑换可获得{1}埃镑，联系网吧老板兑换可获得{2}埃镑，确认是否继续直接兑换？",
                    mData.GetOriginPropNum(), mData.GetPartnerExchangeNum()),
                null, () => Exchange(), () => { });
            return true;
        }

        bool PreconditionExchange()
        {
            var bindInfo = DataCenterRedeem.GetBindInfo();
            // Guest accounts, and accounts whose only binding is type 4, go through the
            // binding-based rules.
            bool bindingBasedType = bindInfo.IsGuest
                                    || bindInfo.IsOnlyBindType(4);
            // RedeemRules decides the outcome and also outputs minBet for the bind message. Any
            // result not listed in the cases falls through to true.
            switch (RedeemRules.Precondition(mData.IsOpen(),
                        DataCenterRedeem.PhoneCardNum,
                        mData.GetRealPrice(), bindingBasedType,
                        DataCenterRedeem.GetTouristRedeemBet(),
                        DataCenterRedeem.GetItemMinControl(mData.GetItemId()),
                        out var minBet))
            {
                case RedeemPrecondition.NotOpen:
                    WindowApi.ShowAlert(Lang.Tr("正在接入中，请耐心等待"));
                    return false;
                case RedeemPrecondition.TicketsShort:
                    WindowApi.ShowTips(Lang.Tr("话费券不足"));
                    return false;
                case RedeemPrecondition.NeedBind:
                    // The confirm callback opens the safe center window.
                    WindowApi.ShowAlert(
                        Lang.Tr("游客账号需要超过{1}才可以兑换话费哦", minBet),
                        () => OpenSafeCenter());
                    return false;
                case RedeemPrecondition.BelowMinControl:
                    WindowApi.ShowAlert(Lang.Tr(
                        "话费券数量需要超过 {1} 才能发起兑换，请攒满后再来",
                        DataCenterRedeem.GetItemMinControl(
                            mData.GetItemId())));
                    return false;
            }
            return true;
        }

        static void OpenSafeCenter()
        {
            var ws = WindowSystem.Current;
            if (ws != null && WindowRegistry.Has("UISafeCenterWindow"))
            { ws.Show("UISafeCenterWindow"); return; }
            Toast.NotInCloneYet("133 UISafeCenterWindow");
        }

        static bool IsShowOfficialGuide() => false;

        void Exchange()
        {
            // Coin rows skip the inventory and phone steps and go straight to a confirmation.
            if (mData.GetPropId() == 0)
            { ShowCoinConfirm(); return; }

            if (!CheckPeriodInventory())
                return;

            var phone = DataCenterRedeem.GetLastExchangePhone();
            bool isNeedEmail = mData.IsNeedEmail();
            // A remembered phone is offered only when the row needs no email. Confirming redeems
            // with the parsed phone, and cancelling opens the request window with its flag set to
            // true. The data is captured into a local so the callbacks keep the row that was
            // clicked.
            if (phone.Length > 0 && !isNeedEmail)
            {
                var data = mData;
                AlertWindowData.Add(new AlertData
                {
                    slotFn = slot =>
                    {
                        var go = WindowRegistry.Spawn(
                            "AlertSlotRedeemLastPhone", slot.transform);
                        if (go != null)
                            go.GetComponent<AlertSlotRedeemLastPhone>()?
                                .SetInfo(phone);
                    },
                    confirmCb = () => DataCenterRedeem.RedeemPhoneCard(
                        data, ParsePhone(phone), null, null),
                    cancelCb = () => UIRedeemRequestWindow.ShowFor(data, true),
                });
                return;
            }

            // With no stored phone, or when an email is needed, the request window opens with its
            // flag set to false.
            UIRedeemRequestWindow.ShowFor(mData, false);
        }

        static double? ParsePhone(string s) => RedeemRules.ParsePhone(s);

        /// <summary>Port of DataCenterRedeem.CheckPeriodInventory.</summary>
        bool CheckPeriodInventory()
        {
            bool inventory = DataCenterRedeem.HasInventory(mData.GetControlId());
            bool canAlert = RedeemRules.PeriodInventoryAllows(inventory,
                DataCenterRedeem.GetHistoryOrderCount(),
                mData.IsFirstShowTimeLimit());
            if (canAlert)
                return true;
            // The wait shown is the next-period seconds minus the real time elapsed since the
            // window opened. For a next time of 3600, a window opened at 100 and now 400, it shows
            // 3600 - 300 = 3300 seconds, formatted by Second2HHMMSS.
            var frame = Time.realtimeSinceStartup;
            var sec = DataCenterRedeem.GetNextTimeSeconds()
                      - (frame - DataCenterRedeem.GetOpenWindowTime());
            WindowApi.ShowAlert(Lang.Tr("当前时间段所有额度已兑换完毕，请{1}后再试",
                RedeemRules.Second2HHMMSS(sec)));
            return false;
        }

        void ShowCoinConfirm()
        {
            var scale = CloneApp.Session != null
                ? CloneApp.Session.GoldScale : 1L;
            // The confirmation uses GetPropNum, while SetText shows GetOriginPropNum. Both are
            // converted with the session gold scale, or 1 when there is no session.
            var jq = NumberUtil.GetDisplayJQ(mData.GetPropNum(), scale);
            var gold = Num2SpriteGold(jq);
            var data = mData;
            WindowApi.ShowAlert(Lang.Tr("是否确认兑换{1}", gold),
                null, () => DataCenterRedeem.RedeemCoin(data));
        }

        /// <summary>
        /// Port of UIRedeem.Num2SpriteGold — renders the digits of
        /// a number as <c>&lt;sprite name="gold"&gt;</c> plus one
        /// <c>&lt;sprite name="N"&gt;</c> per digit, least-significant
        /// first.
        /// </summary>
        static string Num2SpriteGold(long num)
        {
            // The amount is formatted with two decimals before reversing, so every character,
            // including any separator, becomes its own sprite tag.
            var chars = NumberUtil.Number2stringWithDecimal(num, 2)
                .ToCharArray();
            Array.Reverse(chars);
            var result = new StringBuilder("<sprite name=\"gold\">");
            foreach (var ch in chars)
                result.Append("<sprite name=\"").Append(ch).Append("\">");
            return result.ToString();
        }
    }
}
