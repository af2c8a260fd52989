using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The "set bank password" window that <see cref="UIBankPwdCaptchaWindow"/> opens once the
    /// phone captcha checks out: new + repeat inputs, and the submit signed with the captcha's
    /// set-password token. Serves both a first password ("Set") and a forgotten one ("Forget").
    /// </summary>
    [PortOf("UIBankSetPwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBankSetPwdWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        public const string WindowName = "UIBankSetPwdWindow";

        public const string SetPath = "user/setDepositPassword.do";

        LuaHost mHost;
        TMP_Text txtTitle;
        Clone.Runtime.Login.FixedLengthNumberInputText inputNewPassword;
        Clone.Runtime.Login.FixedLengthNumberInputText inputNewPasswordAgain;
        string mToken;

        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            txtTitle = mHost.Obj<TMP_Text>("txtTitle");
            inputNewPassword = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputNewPassword");
            inputNewPasswordAgain = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputNewPasswordAgain");
        }

        void Awake()
        {
            EnsureInit();
            int len = UIBankPwdHelper.GetPasswordLength();
            if (inputNewPassword != null) inputNewPassword.SetLength(len);
            if (inputNewPasswordAgain != null) inputNewPasswordAgain.SetLength(len);
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            if (inputNewPassword != null) inputNewPassword.SetText();
            if (inputNewPasswordAgain != null) inputNewPasswordAgain.SetText();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        /// <summary>"Set" / "Forget" and the token the captcha check answered with.</summary>
        public void SetInfo(string useType, string token)
        {
            EnsureInit();
            mToken = token;
            if (txtTitle != null) txtTitle.text = UIBankPwdHelper.GetTitleText(useType);
        }

        void Hide() => GetComponent<WindowHost>()?.Hide();

        void OnClickConfirm()
        {
            EnsureInit();
            string pw = inputNewPassword.GetText();
            if (!UIBankPwdHelper.CheckShowLengthTips(pw)) return;
            string again = inputNewPasswordAgain.GetText();
            if (!UIBankPwdHelper.CheckShowLengthTips(again)) return;
            if (pw != again)
            {
                WindowApi.ShowTips(Lang.Tr("两次输入的密码不一致"), 2f, false);
                return;
            }
            string randomKey = UIBankPwdHelper.GetRandomKey();
            var body = new Dictionary<string, string>
            {
                ["password"] = UIBankPwdHelper.AesEncryption(pw, randomKey),
                ["randomKey"] = randomKey,
                ["setPasswordToken"] = mToken ?? "",
            };
            var response = CloneApp.Send(SetPath, body, true);
            if (!HttpResult.Ok(response)) return;
            // The session's deposit info now reports a password, so the safe center and the bank
            // offer the change window from here on; the bind event redraws a safe center still open.
            if (CloneApp.Session?.GameLogin?["gameControlParams"]?["depositInfo"] is JObject deposit)
                deposit["hasPassword"] = true;
            AccountBind.Info.AddBindType(Clone.Core.App.Account.ELoginType.DepositPassword);
            WindowApi.ShowTips(Lang.Tr("成功"), 2f, false);
            Hide();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClickConfirm") OnClickConfirm();
            else Toast.NotInCloneYet(clicked);
        }
    }
}
