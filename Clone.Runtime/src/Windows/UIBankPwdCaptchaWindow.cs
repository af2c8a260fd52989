/*
 * A captcha step that comes before setting or resetting the bank password. SetUseType stores "Set"
 * or "Forget" and fills in the title. OnShow puts the bound mobile number into a non-editable
 * field and clears the captcha. Send posts the phone and starts the resend countdown on success.
 * Confirm requires both fields to be non-empty and posts them. Then it reads data.setPasswordToken
 * from the response and opens UIBankSetPwdWindow with the use type and token, then hides.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIBankPwdCaptchaWindow.lua</c>: the bank-password
    /// set/forget captcha challenge window (send code → confirm).
    /// </summary>
    [PortOf("UIBankPwdCaptchaWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBankPwdCaptchaWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        public const string WindowName = "UIBankPwdCaptchaWindow";

        public const string SendPath = "captcha/sendSetDepositPasswordCaptcha.do";
        public const string ValidatePath = "user/validateSetDepositPasswordCaptcha.do";

        LuaHost mHost;
        TMP_Text txtTitle;
        TMP_InputField inputPhone;
        TMP_InputField inputCaptcha;
        UICountDown countDown;
        /// <summary>
        /// Stays null until SetUseType is called, and is passed as it is to the next window.
        /// </summary>
        string mUseType;

        /// <summary>Phone input.</summary>
        public TMP_InputField InputPhone { get { EnsureInit(); return inputPhone; } }

        /// <summary>Captcha input.</summary>
        public TMP_InputField InputCaptcha { get { EnsureInit(); return inputCaptcha; } }

        /// <summary>The resend countdown.</summary>
        public UICountDown CountDown { get { EnsureInit(); return countDown; } }

        /// <summary>The use type passed to SetUseType (Set / Forget).</summary>
        public string UseType => mUseType;

        /// <summary>
        /// Guarded by mHost, so SetUseType and the public properties work before OnShow.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            txtTitle = mHost.Obj<TMP_Text>("txtTitle");
            inputPhone = mHost.Obj<TMP_InputField>("inputPhone");
            inputCaptcha = mHost.Obj<TMP_InputField>("inputCaptcha");
            countDown = mHost.Port<UICountDown>("countDown");
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            // Disabling the input component stops the user editing it. The number always comes
            // from the bound account.
            inputPhone.enabled = false;
            // If no phone is bound, the field is empty, and Send and Confirm then stop at
            // ValidPhone.
            inputPhone.text = AccountBind.Info.BindMobile ?? "";
            inputCaptcha.text = "";
        }

        public void BeforeHide() { }

        public void OnHide() { }

        /// <summary>"Set" / "Forget" (Lua <c>UIBankPwdCaptchaWindow:SetUseType</c>).</summary>
        public void SetUseType(string useType)
        {
            EnsureInit();
            // SetUseType calls EnsureInit, so it works whenever the ShowAsync callback runs, even
            // before OnShow.
            txtTitle.text = UIBankPwdHelper.GetTitleText(useType);
            mUseType = useType;
        }

        void OnClickSend()
        {
            EnsureInit();
            string phone = inputPhone.text;
            if (!ValidPhone(phone)) return;
            var body = new Dictionary<string, string> { ["phoneNum"] = phone };
            var response = CloneApp.Send(SendPath, body, true);
            if (!HttpResult.Ok(response)) return;
            // The countdown starts only after a successful send, and a missing countdown is
            // skipped.
            if (countDown != null) countDown.StartCountDown();
        }

        void OnClickConfirm()
        {
            EnsureInit();
            string phone = inputPhone.text;
            string captcha = inputCaptcha.text;
            if (!ValidPhone(phone)) return;
            if (!ValidCaptcha(captcha)) return;
            var body = new Dictionary<string, string>
            {
                ["phoneNum"] = phone,
                ["captcha"] = captcha,
            };
            var response = CloneApp.Send(ValidatePath, body, true);
            if (!HttpResult.Ok(response)) return;

            // The token is null if data is missing or is not an object. The next window is still
            // opened with that null.
            string token = ((response?["data"] as JObject)?["setPasswordToken"])?.ToString();
            // Copied into a local variable so the lambda keeps the value as it is now and does not
            // read the field later.
            string useType = mUseType;
            AccountBind.ShowAsync<UIBankSetPwdWindow>(UIBankSetPwdWindow.WindowName,
                w => w.SetInfo(useType, token), "071 UIBankSetPwdWindow");
            // This window hides after the set-password window has been requested.
            GetComponent<WindowHost>()?.Hide();
        }

        bool ValidCaptcha(string str)
        {
            // Only emptiness is checked; any non-empty text passes.
            if (string.IsNullOrEmpty(str)) { ShowTips("请输入验证码"); return false; }
            return true;
        }

        bool ValidPhone(string str)
        {
            if (string.IsNullOrEmpty(str)) { ShowTips("请输入手机号"); return false; }
            return true;
        }

        /// <summary>
        /// Uses an alert, unlike the other bank windows, which use ShowTips with a 2-second delay.
        /// The key is translated first.
        /// </summary>
        static void ShowTips(string key)
        {
            WindowApi.ShowAlert(Lang.Tr(key));  // contract pop; help.key text
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickSend": OnClickSend(); break;
                case "OnClickConfirm": OnClickConfirm(); break;
                // Clicks on this button are ignored and show no toast.
                case "OnPullTokenUnClick": break;   // ignored on this prefab
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
