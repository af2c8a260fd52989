/*
 * Binds a password account to the current session, reusing the register window's inputs and
 * CheckInputInfo validation. Every enable clears the fields and shows the close button only when
 * the bind info does not report type 3 as the only bind type. Confirm sends the account and an
 * encrypted password to bindAccountSelf.do. On success it records bind type 4, keeps the
 * credentials in the static properties, hides the window, and shows the account window. If that
 * window is not shown, it opens the award window directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Runtime.Windows;
using AccountBind = Clone.Runtime.Windows.AccountBind;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UIBindAccountWindow.lua</c>.
    /// Subclasses <see cref="UIRegisterAccountWindow"/>; the three-field
    /// validation lives in the base.
    /// </summary>
    [PortOf("UIBindAccountWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBindAccountWindow : UIRegisterAccountWindow
    {
        private GameObject mGoBtnClose;

        /// <summary>lua: <c>UIBindAccountWindow.LoginAccountNum</c></summary>
        public static string LoginAccountNum { get; private set; }

        /// <summary>lua: <c>UIBindAccountWindow.LoginAccountPwd</c></summary>
        public static string LoginAccountPwd { get; private set; }

        // <see cref="EnsureInit"/> no-ops once mHost is set, so the repeat
        // from OnEnable is cheap.
        private void Awake()
        {
            // Unity calls only this class's Awake, not the base class's private one, so EnsureInit
            // must run here before mHost is used.
            EnsureInit();
            mGoBtnClose = mHost.Go("goBtnClose");
        }

        private void OnEnable()
        {
            // This replaces the base class's private OnEnable. Only EnsureInit and Init run here;
            // the invite-row handling there does not run for this window.
            EnsureInit();
            if (mGoBtnClose == null) mGoBtnClose = mHost.Go("goBtnClose");
            Init();
            SetBtnCloseState();
        }

        private void SetBtnCloseState()
        {
            // The close button is hidden when bind type 3 is the only one allowed, so the user
            // cannot leave without binding.
            bool isOnlyBind = AccountBind.Info.IsOnlyBindType(3);
            if (mGoBtnClose != null) mGoBtnClose.SetActive(!isOnlyBind);
        }

        // lua: UIBindAccountWindow.OnClickConfirm
        protected override void OnClickConfirm()
        {
            // CheckInputInfo has already run IsValid on the base class's account and password
            // ports.
            if (!CheckInputInfo()) return;

            string account = mInputAccount.GetText();
            string pwd = mInputPwd.GetText();

            // A fresh key derived from the current Unix time in seconds encrypts the password and
            // is sent with the ciphertext.
            string randomKey = PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            JObject recvObj;
            // The Send call runs inside the scope AccountJQ.Silent returns, and that scope is
            // disposed as soon as Send returns.
            using (AccountJQ.Silent())
            {
                recvObj = CloneApp.Send("account/bindAccountSelf.do",
                    new Dictionary<string, string>
                    {
                        ["randomKey"] = randomKey,
                        ["accountName"] = account,
                        ["accountPassword"] = PasswordCodec.Encrypt(pwd, randomKey),
                    });
            }

            if (!HttpResult.Ok(recvObj)) return;
            OnBindAccount(account, pwd);
        }

        private void OnBindAccount(string account, string pwd)
        {
            // The statics are set before the window hides, so other code can read the new
            // credentials.
            AccountBind.Info.AddBindType(4);
            LoginAccountNum = account;
            LoginAccountPwd = pwd;

            // Builds the award payload from bind type 4's map. Only positive amounts are kept,
            // keyed by the integer as invariant-culture text; for example, {0: 500, 3: 0} becomes
            // {"0": 500}.
            JObject awardMap = new JObject();
            foreach (KeyValuePair<int, long> kv in AccountBind.Info.GetBindAwardMap(4))
            {
                if (kv.Value > 0)
                    awardMap[kv.Key.ToString(CultureInfo.InvariantCulture)] = kv.Value;
            }

            // The award step is wrapped in a callback so ShowAccountWindow can run it later. When
            // ShowAccountWindow returns false, it runs immediately.
            Action openAwardWindow = () => ShowAwardIfAny(awardMap);

            // lua: self:Hide()
            GetComponent<WindowHost>()?.Hide();

            if (!AccountBind.ShowAccountWindow(account, pwd, openAwardWindow))
                openAwardWindow();
        }

        /// <summary>lua: <c>UIBindAccountWindow:GetFormAwardWindow</c></summary>
        private static void ShowAwardIfAny(JObject awardMap)
        {
            // An empty map opens no award window.
            if (awardMap.Count == 0) return;

            // Key "0" is read as the gold amount passed to ShowAsync and defaults to 0 when
            // absent.
            long goldNum = awardMap["0"] != null ? awardMap["0"]!.Value<long>() : 0;
            GetAwardWindow.ShowAsync(win => win.SetKVInfo(awardMap, null, 0, null), goldNum);
        }
    }
}
