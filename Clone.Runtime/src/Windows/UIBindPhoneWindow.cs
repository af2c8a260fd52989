using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The phone bind window: the two-field <see cref="VerifyCodeWindow"/> on the same object,
    /// its code sent with the bind captcha and its confirm binding the phone (login type 3).
    /// </summary>
    public class UIBindPhoneWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIBindPhoneWindow";

        private const int LoginTypePhone = 3;

        /// <summary>VerifyCodeWindow drops its callbacks on close, so they are set on every show.</summary>
        public void BeforeShow()
        {
            GetComponent<VerifyCodeWindow>().SetInfo(Lang.Tr("绑定手机"), Lang.Tr("请输入手机号"), Lang.Tr("确定"),
                SendCode, Confirm);
        }

        public void OnShow() { }

        public void BeforeHide() { }

        public void OnHide() { }

        private static void SendCode(string phoneNum)
        {
            HttpResult.Ok(CloneApp.Send("captcha/sendCaptcha.do",
                new Dictionary<string, string> { ["phoneNum"] = phoneNum, ["countryCode"] = UISafeCenterItem.CountryCode },
                true));
        }

        private void Confirm(string phoneNum, string code)
        {
            if (BindThirdAccountRequester.Request(LoginTypePhone, phoneNum, code))
            {
                GetComponent<WindowHost>()?.Hide();
            }
        }
    }
}
