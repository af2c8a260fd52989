/*
 * Phone-card variant of the gold gift setup window that overrides only the balance source, the
 * per-step amount, the currency display and the confirm type. OnShow reads the phone card count
 * and single-give step, derives the maximum giftable amount from them, then sets the slider gears,
 * the starting amount and the button text.
 */
using UnityEngine;
using Clone.Runtime;
using Clone.Core.App.GoldGive;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 话费券赠送金额设置窗口。逻辑全在 UIGoldGiveSetupWindow 基类里，这边只有差异：
    /// 币种数量读话费券、单笔数额取 DataCenterGoldGive、确认窗按类型 2 打开。
    /// </summary>
    [PortOf("UIPhoneGiveSetupWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPhoneGiveSetupWindow : UIGoldGiveSetupWindow
    {
        public new const string WindowName = "UIPhoneGiveSetupWindow";

        protected override void Awake()
        {
            base.Awake();
            // Used until OnShow replaces it with the step from DataCenterGoldGive.
            mSingleGiveNum = 10000; // Lua 写死 mSingleGiveNum = 10000
        }

        protected override void Start()
        {
            EnsureInit();
            // 滑动时只改数额，不回写滑块位置。
            slider.SetOnValueChanged(v => SetGiveNum(v, false));
        }

        // ---------------- 差异点 ----------------

        public override void OnShow()
        {
            EnsureInit();
            SetUserInfo();

            long phoneCard = BagWindowData.GetPhoneCardNum();
            mSingleGiveNum = DataCenterGoldGive.Get().GetGivePhoneSingleNum();
            mThisWindowMaxCanGiveNum = GiveCurrencyRule.MaxCanGive(phoneCard, (long)mSingleGiveNum);
            SetSliderGear();
            SetGiveNum(GiveCurrencyRule.InitialAmount((long)mSingleGiveNum), true);
            SetBtnTxt(false);
        }

        protected override void SetCurrencyTxt()
            => txtCurrencyNum?.SetPhoneCardNum(mCurrencyNum, false);

        protected override void BtnGive()
        {
            Hide();
            // This window is hidden before the confirm window opens with type 2.
            ShowConfirm(mUid, mCurrencyNum, 2);
        }
    }
}
