/*
 * Starts recovery of a forgotten password. The user enters the account and a phone, requests a
 * captcha for them, then submits all three to forgetPassword.do. The reset token from the response
 * and the account text go to UISetAccountPwdWindow, which performs the reset, and this window
 * hides. SetInfo lets the caller pre-fill the account, and on show the account input becomes
 * read-only whenever AccountFlow.IsLogin is false.
 */
using TMPro;
using UnityEngine;
using Clone.Core.App;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UIForgetPwdWindow.lua</c>.
    /// </summary>
    [PortOf("UIForgetPwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIForgetPwdWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIForgetPwdWindow";

        private BaseAccountInputText mInputAccount;
        private TMP_InputField mInputPhone;
        private TMP_InputField mInputCaptcha;
        private UICountDown mCountDown;
        /// <summary>
        /// Set on the first Init so the lookups run once.
        /// </summary>
        private bool mInit;

        private void Init()
        {
            if (mInit) return;
            mInit = true;

            LuaHost h = LuaHost.Of(this);
            mInputAccount = h.Port<BaseAccountInputText>("inputAccount");
            mInputPhone = h.Obj<TMP_InputField>("inputPhone");
            mInputCaptcha = h.Obj<TMP_InputField>("inputCaptcha");
            mCountDown = h.Port<UICountDown>("countDown");
        }

        /// <summary>lua: <c>SetData</c></summary>
        public void SetInfo(string account)
        {
            // Calls Init itself because SetInfo may run before the window is shown.
            Init();
            mInputAccount?.SetText(account);
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            Init();
            // Captcha and phone are cleared on each show, but the account text set by SetInfo is
            // kept.
            if (mInputAccount != null) mInputAccount.input.readOnly = !AccountFlow.IsLogin;
            if (mInputCaptcha != null) mInputCaptcha.text = "";
            if (mInputPhone != null) mInputPhone.text = "";
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickConfirm": OnClickConfirm(); return;
                case "OnClickSend": OnClickSend(); return;
                default: Toast.NotInCloneYet(clicked); return;
            }
        }

        #region Callbacks

        private void OnClickConfirm()
        {
            Init();
            // The text is read first, then checks run in the order account, phone, captcha and
            // stop at the first failure.
            string account = mInputAccount.GetText();
            string phone = mInputPhone.text;
            string captcha = mInputCaptcha.text;

            if (!mInputAccount.IsValid()) return;
            if (!IsValidPhone(phone)) return;
            if (string.IsNullOrEmpty(captcha))
            {
                AccountFlow.ShowTips("请输入验证码");
                return;
            }

            SendForGet(account, phone, captcha);
        }

        private void OnClickSend()
        {
            Init();
            string phone = mInputPhone.text;
            string account = mInputAccount.GetText();

            if (!mInputAccount.IsValid()) return;
            if (!IsValidPhone(phone)) return;

            // The captcha request carries the account name and a fixed country code along with the
            // phone.
            var reqData = new System.Collections.Generic.Dictionary<string, string>
            {
                ["phoneNum"] = phone,
                ["accountName"] = account,
                ["countryCode"] = "0020",
            };

            JObject recvObj = CloneApp.Send("captcha/sendForgetPasswordCaptcha.do", reqData, false);
            // The countdown starts only on an OK response.
            if (HttpResult.Ok(recvObj)) mCountDown?.StartCountDown();
        }

        /// <summary>
        /// Only emptiness is checked, with a tip; no format check is made here.
        /// </summary>
        private bool IsValidPhone(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                AccountFlow.ShowTips("请输入手机号");
                return false;
            }
            return true;
        }

        private void SendForGet(string account, string phone, string captcha)
        {
            var reqData = new System.Collections.Generic.Dictionary<string, string>
            {
                ["accountName"] = account,
                ["mobile"] = phone,
                ["captcha"] = captcha,
            };

            JObject recvObj = CloneApp.Send("account/forgetPassword.do", reqData, false);
            if (!HttpResult.Ok(recvObj)) return;

            // A missing data object or token gives a null token, which is still passed on.
            string resetPasswordToken = (string)recvObj["data"]?["resetPasswordToken"];

            GetComponent<WindowHost>()?.Hide();

            // The account text is copied into a local that the setup callback captures.
            string accountText = mInputAccount.GetText();
            AccountFlow.ShowWindow<UISetAccountPwdWindow>("UISetAccountPwdWindow",
                win => win.SetInfo(resetPasswordToken, accountText));
        }

        #endregion
    }
}
