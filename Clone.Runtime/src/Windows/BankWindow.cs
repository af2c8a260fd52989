/*
 * Shows the safe-box gold balance and the deposit, withdraw and password buttons. OnEnable reads
 * the deposit flags from the game login body and subscribes to the wallet's change event, which
 * redraws the balance; OnDisable drops that subscription. Withdraw opens a password window when a
 * password is set, and the withdraw tab otherwise.
 */
using RTLTMPro;
using UnityEngine;
using CloneApp = global::Clone.Runtime.CloneApp;

namespace Clone.Runtime.Windows
{
    /// <summary>BankWindow.lua — the safe-box gold and the password entries.</summary>
    [PortOf(luaFile: "BankWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class BankWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        private LuaHost mHost;
        private TMPro.TMP_Text mJQ;
        private GameObject mObjSetPassword;
        private GameObject mObjTextSetPassword;
        private GameObject mObjTextChangePassword;
        /// <summary>
        /// Keeps the wallet subscribed in OnEnable, so OnDisable unsubscribes that same object even
        /// if CloneApp.WalletView has since changed.
        /// </summary>
        private Clone.Core.App.Wallet.IWalletView mWatched;

        private const bool MockCanSetPassword = true;

        private void EnsureInit()
        {
            // Lookups run once; mHost doubles as the "already initialised" flag.
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mJQ = mHost.Obj<TMPro.TMP_Text>("JQ");
            mObjSetPassword = mHost.Go("objSetPassword");
            mObjTextSetPassword = mHost.Go("objTextSetPassword");
            mObjTextChangePassword = mHost.Go("objTextChangePassword");
        }

        void OnEnable()
        {
            EnsureInit();
            ShowSafeJQ();
            mWatched = CloneApp.WalletView;
            if (mWatched != null)
            {
                mWatched.Changed += OnSafeJQChanged;
            }

            // canSetPassword falls back to !IsLive when the login body lacks it.
            var depositInfo = CloneApp.Session?.GameLogin?["gameControlParams"]?["depositInfo"];
            // A missing depositInfo gives no stored password, and the set-password entry depends
            // only on CloneApp.IsLive.
            var canSet = (bool?)depositInfo?["canSetPassword"] ?? !CloneApp.IsLive;
            var hasPassword = (bool?)depositInfo?["hasPassword"] ?? false;
            mObjSetPassword.SetActive(canSet);
            mObjTextSetPassword.SetActive(!hasPassword);
            mObjTextChangePassword.SetActive(hasPassword);
        }

        void OnDisable()
        {
            if (mWatched != null)
            {
                mWatched.Changed -= OnSafeJQChanged;
            }
            mWatched = null;
        }

        private void OnSafeJQChanged(Clone.Core.App.Wallet.WalletChange change) => ShowSafeJQ();

        private void ShowSafeJQ()
        {
            // Without a session the scale is 1, and without a wallet the balance shows as 0; the
            // gold sprite tag is appended to the formatted number.
            var scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            var safe = CloneApp.WalletView != null ? CloneApp.WalletView.SafeGold : 0;
            mJQ.text = Clone.Core.App.Numbers.NumberUtil.GetCommaString(
                           Clone.Core.App.Numbers.NumberUtil.GetDisplayJQ(safe, scale))
                       + "<sprite name=\"gold\">";
        }

        // gameControlParams.depositInfo.hasPassword.
        private static bool HasBankPassword()
        {
            var depositInfo = CloneApp.Session?.GameLogin?["gameControlParams"]?["depositInfo"];
            return (bool?)depositInfo?["hasPassword"] ?? false;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
        }

        public void BeforeHide() { }

        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnDeposit":
                    // ShowDeposit reports whether it opened anything, and a false result shows the
                    // not-available toast.
                    if (!DepositAndWithdrawWindow.ShowDeposit())
                    {
                        Toast.NotInCloneYet("020 DepositAndWithdrawWindow (deposit; play money)");
                    }
                    break;
                case "BtnWithdraw":
                    // password on: the password input window; off: the withdraw tab.
                    if (HasBankPassword())
                    {
                        AccountBind.Show("UIBankInputPwdWindow", "069 UIBankInputPwdWindow");
                    }
                    else if (!DepositAndWithdrawWindow.ShowWithdraw())
                    {
                        Toast.NotInCloneYet("020 DepositAndWithdrawWindow (withdraw; play money)");
                    }
                    break;
                case "BtnSetPassword":
                    // This window is hidden before the safety-center window opens, when it has a
                    // WindowHost.
                    var host = GetComponent<WindowHost>();
                    if (host != null)
                    {
                        host.Hide();
                    }
                    AccountBind.Show("UISafeCenterWindow", "133 UISafeCenterWindow");
                    break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
