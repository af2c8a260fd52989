using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Diamond-currency gifting: the sibling of <c>UIGoldGiveSetupWindow</c>. The behaviour
    /// lives in the gold window; this variant swaps the currency display, reads the diamond
    /// balance and passes the diamond type to the confirm window.
    /// </summary>
    [PortOf("UIDiamondGiveSetupWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDiamondGiveSetupWindow : UIGoldGiveSetupWindow
    {
        public const string WindowName = "UIDiamondGiveSetupWindow";

        /// <summary>
        /// Default single-unit giving amount until the shown window reads the real one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            mSingleGiveNum = 100;
        }

        /// <summary>
        /// Hooks the slider's value change to the give amount.
        /// </summary>
        protected override void Start()
        {
            EnsureInit();
            slider.SetOnValueChanged(v => SetGiveNum(v, false));
        }

        /// <summary>
        /// Diamond balance as the cap and <c>GetGiveDiamondSingleNum</c> as the unit;
        /// everything else matches the gold window.
        /// </summary>
        public override void OnShow()
        {
            EnsureInit();
            SetUserInfo();
            long balance = CloneApp.WalletView != null ? CloneApp.WalletView.Diamond : 0;
            mSingleGiveNum = DataCenterGoldGive.Get().GetGiveDiamondSingleNum();
            mThisWindowMaxCanGiveNum = Clone.Core.App.GoldGive.GiveCurrencyRule.MaxCanGive(balance, (long)mSingleGiveNum);
            SetSliderGear();
            SetGiveNum(Clone.Core.App.GoldGive.GiveCurrencyRule.InitialAmount((long)mSingleGiveNum), true);
            SetBtnTxt(false);
        }

        /// <summary>
        /// Shows the amount as a diamond number.
        /// </summary>
        protected override void SetCurrencyTxt() => txtCurrencyNum?.SetDiamondNum(mCurrencyNum, false);

        /// <summary>
        /// Hides this window and opens the confirm window for a diamond gift
        /// (currency type 1).
        /// </summary>
        protected override void BtnGive()
        {
            Hide();
            ShowConfirm(mUid, mCurrencyNum, 1); // 1 = diamond
        }
    }
}
