/*
 * Moves the account's bound mobile to a new number, using the old phone, its captcha and a sign
 * that the caller supplies through SetOldPhoneInfo. Requesting a captcha posts the new phone with
 * msKey 2 and starts the countdown on success. Submitting checks the phone through
 * AccountWindowRules.PhoneParam and requires a non-empty captcha, then posts old and new values
 * together to changeBindMobile.do. On success the number in the server's response becomes the
 * bound mobile, the window hides, and a success alert appears. Each show clears both inputs.
 */
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using Clone.Core.App;
using Clone.Core.App.Account;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using WindowApi = Clone.Runtime.Windows.WindowApi;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UIChangeBindPhoneWindow.lua</c>.
    /// <para>
    /// The captcha request passes <c>msKey = 2</c> to
    /// <c>captcha/sendCaptcha.do</c>. The caller's old phone, captcha and
    /// sign are stored by <see cref="SetOldPhoneInfo"/> and readable through
    /// <see cref="OldPhone"/>, <see cref="OldCaptcha"/> and
    /// <see cref="OldSign"/>.
    /// </para>
    /// </summary>
    [PortOf("UIChangeBindPhoneWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIChangeBindPhoneWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIChangeBindPhoneWindow";

        /// <summary>lua: <c>self.SendCodeBindPhone</c></summary>
        public const int SendCodeBindPhone = 2;

        /// <summary>lua: <c>mPhoneNum</c> — the caller's current phone</summary>
        private string mOldPhoneNum;
        /// <summary>lua: <c>mCaptchaNum</c> — the caller's captcha for it</summary>
        private string mOldCaptchaNum;
        /// <summary>lua: <c>mToken</c> — the caller's <c>changeBindMobile</c> sign</summary>
        private string mOldToken;

        private TMP_InputField mInputPhone;
        private TMP_InputField mInputToken;
        private UICountDown mCountDown;
        /// <summary>
        /// Set on the first Init so the lookups run once; each handler calls Init first.
        /// </summary>
        private bool mInit;

        private void Init()
        {
            if (mInit) return;
            mInit = true;

            LuaHost h = LuaHost.Of(this);
            mInputPhone = h.Obj<TMP_InputField>("inputPhone");
            mInputToken = h.Obj<TMP_InputField>("inputToken");
            mCountDown = h.Port<UICountDown>("countDown");
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            // Each show clears the inputs, but the old-phone details from SetOldPhoneInfo persist
            // across shows until they are set again.
            Init();
            if (mInputPhone != null) mInputPhone.text = "";
            if (mInputToken != null) mInputToken.text = "";
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        /// <summary>lua: <c>SetBindInfo</c></summary>
        public void SetOldPhoneInfo(string oldPhone, string oldCaptcha, string token)
        {
            // Stores the values without checks. SendChangeRequest turns nulls into empty strings.
            mOldPhoneNum = oldPhone;
            mOldCaptchaNum = oldCaptcha;
            mOldToken = token;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnSend": OnSend(); return;
                case "OnPullTokenClick": OnPullTokenClick(); return;
                // lua: the unclick handler is a no-op.
                case "OnPullTokenUnClick":
                    return;
                default:
                    Toast.NotInCloneYet(clicked);
                    return;
            }
        }

        #region Callbacks

        private void OnSend()
        {
            Init();
            string phone = GetPhoneNum();
            // A null from PhoneParam is treated as an invalid number. The returned value, not the
            // raw text, is what gets sent.
            if (phone == null)
            {
                Alert("您输入的手机号码有误");
                return;
            }

            string captcha = GetCaptchaNum();
            // Only emptiness is checked. A missing captcha field yields null and also stops here.
            if (string.IsNullOrEmpty(captcha))
            {
                Alert("请输入验证码");
                return;
            }

            SendChangeRequest(phone, captcha);
        }

        private void OnPullTokenClick()
        {
            Init();
            string phone = GetPhoneNum();
            if (phone == null)
            {
                Alert("您输入的手机号码有误");
                return;
            }

            // The captcha request needs only a valid new phone; the old-phone details are not
            // used.
            SendCaptchaRequest(phone);
        }

        private void SendCaptchaRequest(string phone)
        {
            Dictionary<string, string> reqData = new Dictionary<string, string>
            {
                ["phoneNum"] = phone,
                ["msKey"] = SendCodeBindPhone.ToString(CultureInfo.InvariantCulture),
            };

            JObject recvObj = CloneApp.Send("captcha/sendCaptcha.do", reqData);
            // The countdown starts only on an OK response.
            if (HttpResult.Ok(recvObj)) mCountDown?.StartCountDown();
        }

        private void SendChangeRequest(string newPhone, string newCapcha)
        {
            Dictionary<string, string> reqData = new Dictionary<string, string>
            {
                ["oldMobile"] = mOldPhoneNum ?? "",
                ["oldCaptcha"] = mOldCaptchaNum ?? "",
                ["newMobile"] = newPhone,
                ["newCaptcha"] = newCapcha,
                ["sign"] = mOldToken ?? "",
            };

            JObject recvObj = CloneApp.Send("account/changeBindMobile.do", reqData);
            if (!HttpResult.Ok(recvObj)) return;

            // The bound mobile comes from the response's data.newMobile, not from the typed
            // number. If data or the field is absent, the cast yields null, which is passed on as
            // is.
            AccountFlow.SetBindMobile((string)recvObj["data"]?["newMobile"]);
            GetComponent<WindowHost>()?.Hide();

            // The alert shows after the window hides.
            WindowApi.ShowAlert(Lang.Tr("成功"));
        }

        private string GetPhoneNum() => AccountWindowRules.PhoneParam(mInputPhone != null ? mInputPhone.text : null);

        private string GetCaptchaNum()
        {
            return mInputToken != null ? mInputToken.text : null;
        }

        private static void Alert(string zhKey)
        {
            WindowApi.ShowAlert(Lang.Tr(zhKey));
        }

        #endregion

        /// <summary>
        /// Read-only views of the values stored by SetOldPhoneInfo.
        /// </summary>
        public string OldPhone => mOldPhoneNum;
        public string OldCaptcha => mOldCaptchaNum;
        public string OldSign => mOldToken;
    }
}
