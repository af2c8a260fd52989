/*
 * A one-input password check that comes before a withdraw. Awake sets the input length, and OnShow
 * resets it. On confirm, the value is length-checked, encrypted with a fresh random key and posted
 * to CheckPath. On success it opens DepositAndWithdrawWindow with the encrypted password and the
 * same key, then hides.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIBankInputPwdWindow.lua</c>: the withdraw-password
    /// challenge window (one 6-digit password input, confirm verifies it).
    /// On success the encrypted password + random key are handed to the
    /// withdraw window and this window hides.
    /// </summary>
    [PortOf("UIBankInputPwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBankInputPwdWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        public const string WindowName = "UIBankInputPwdWindow";

        /// <summary>
        /// Relative path for the verification request.
        /// </summary>
        public const string CheckPath = "user/withdrawCheckPassword.do";

        LuaHost mHost;
        Clone.Runtime.Login.FixedLengthNumberInputText inputPwd;

        /// <summary>The password input.</summary>
        public Clone.Runtime.Login.FixedLengthNumberInputText InputPwd { get { EnsureInit(); return inputPwd; } }

        /// <summary>
        /// Lazy and guarded by mHost, so InputPwd works before Awake.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            inputPwd = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputPwd");
        }

        void Awake()
        {
            EnsureInit();
            // The length comes from UIBankPwdHelper, which is 6.
            if (inputPwd != null) inputPwd.SetLength(UIBankPwdHelper.GetPasswordLength());
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            if (inputPwd != null) inputPwd.SetText();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        /// <summary>
        /// The withdraw window is given false plus the already-encrypted password and the key used
        /// to encrypt it, so the plain password is never passed on.
        /// </summary>
        void OnCheckResp(string randomKey, string encPassword)
        {
            // The withdraw window is requested first, and this window hides after that.
            AccountBind.ShowAsync<DepositAndWithdrawWindow>("DepositAndWithdrawWindow",
                w => w.SetInfo(false, encPassword, randomKey), "020 DepositAndWithdrawWindow (withdraw; play money)");
            GetComponent<WindowHost>()?.Hide();
        }

        void OnClickConfirm()
        {
            EnsureInit();
            string pw = inputPwd.GetText();
            if (!UIBankPwdHelper.CheckShowLengthTips(pw)) return;
            // A new key is made on every confirm. The same key is used for encryption, in the
            // request body, and in the handoff to the withdraw window.
            string randomKey = UIBankPwdHelper.GetRandomKey();
            string encPassword = UIBankPwdHelper.AesEncryption(pw, randomKey);
            var body = new Dictionary<string, string>
            {
                ["password"] = encPassword,
                ["randomKey"] = randomKey,
            };
            var response = CloneApp.Send(CheckPath, body, true);
            // On failure nothing changes and the window stays open.
            if (!HttpResult.Ok(response)) return;
            OnCheckResp(randomKey, encPassword);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only OnClickConfirm is handled; anything else shows a toast.
            if (clicked == "OnClickConfirm") OnClickConfirm();
            else Toast.NotInCloneYet(clicked);
        }
    }
}
