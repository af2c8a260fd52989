/*
 * A form for changing the bank password, with three fixed-length numeric inputs. Awake sets each
 * input's length from UIBankPwdHelper, and OnShow resets the inputs. On confirm, the new and
 * repeat values pass the length gate and must match. Then the old and new passwords are encrypted
 * with one fresh random key and posted to ChangePath. On success it shows a tip and hides.
 * "Forget" hides this window and opens the captcha window in Forget mode.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIBankChangePwdWindow.lua</c>: the "change bank password"
    /// window (old + new + repeat inputs, change submit, jump-to-forgot).
    /// </summary>
    [PortOf("UIBankChangePwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBankChangePwdWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        public const string WindowName = "UIBankChangePwdWindow";

        /// <summary>
        /// A relative request path passed to CloneApp.Send.
        /// </summary>
        public const string ChangePath = "user/changeDepositPassword.do";

        LuaHost mHost;
        Clone.Runtime.Login.FixedLengthNumberInputText inputOldPassword;
        Clone.Runtime.Login.FixedLengthNumberInputText inputNewPassword;
        Clone.Runtime.Login.FixedLengthNumberInputText inputNewPasswordAgain;

        /// <summary>Old-password input.</summary>
        public Clone.Runtime.Login.FixedLengthNumberInputText InputOld { get { EnsureInit(); return inputOldPassword; } }

        /// <summary>New-password input.</summary>
        public Clone.Runtime.Login.FixedLengthNumberInputText InputNew { get { EnsureInit(); return inputNewPassword; } }

        /// <summary>Repeat-new-password input.</summary>
        public Clone.Runtime.Login.FixedLengthNumberInputText InputAgain { get { EnsureInit(); return inputNewPasswordAgain; } }

        /// <summary>
        /// Guarded by mHost. The public properties call it, so callers can reach the inputs before
        /// Awake has run.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            inputOldPassword = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputOldPassword");
            inputNewPassword = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputNewPassword");
            inputNewPasswordAgain = mHost.Port<Clone.Runtime.Login.FixedLengthNumberInputText>("inputNewPasswordAgain");
        }

        void Awake()
        {
            EnsureInit();
            // All three inputs share one length, taken once in Awake.
            int len = UIBankPwdHelper.GetPasswordLength();
            if (inputOldPassword != null) inputOldPassword.SetLength(len);
            if (inputNewPassword != null) inputNewPassword.SetLength(len);
            if (inputNewPasswordAgain != null) inputNewPasswordAgain.SetLength(len);
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            if (inputOldPassword != null) inputOldPassword.SetText();
            if (inputNewPassword != null) inputNewPassword.SetText();
            if (inputNewPasswordAgain != null) inputNewPasswordAgain.SetText();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        /// <summary>
        /// If there is no WindowHost, this does nothing.
        /// </summary>
        void Hide() => GetComponent<WindowHost>()?.Hide();

        void OnClickForget()
        {
            // This window closes first. The captcha window then gets the use type "Forget" through
            // the ShowAsync callback.
            Hide();
            AccountBind.ShowAsync<UIBankPwdCaptchaWindow>(UIBankPwdCaptchaWindow.WindowName,
                w => w.SetUseType("Forget"), "070 UIBankPwdCaptchaWindow");
        }

        void OnClickConfirm()
        {
            EnsureInit();
            // Only the new and repeat values go through the length gate; the old value is sent as
            // typed.
            string pw = inputNewPassword.GetText();
            if (!UIBankPwdHelper.CheckShowLengthTips(pw)) return;
            string again = inputNewPasswordAgain.GetText();
            if (!UIBankPwdHelper.CheckShowLengthTips(again)) return;
            // Equality is checked only after both lengths pass. For example, 123456 against 123457
            // shows the mismatch tip and sends nothing.
            if (pw != again)
            {
                WindowApi.ShowTips(Lang.Tr("两次输入的密码不一致"), 2f, false);   // contract pop; help.key text
                return;
            }
            // One random key encrypts both passwords and is also sent in the body as randomKey.
            string randomKey = UIBankPwdHelper.GetRandomKey();
            string oldPw = inputOldPassword.GetText();
            var body = new Dictionary<string, string>
            {
                ["password"] = UIBankPwdHelper.AesEncryption(oldPw, randomKey),
                ["newPassword"] = UIBankPwdHelper.AesEncryption(pw, randomKey),
                ["randomKey"] = randomKey,
            };
            var response = CloneApp.Send(ChangePath, body, true);
            // On a failed response the method returns and the window stays open with its inputs as
            // they are.
            if (!HttpResult.Ok(response)) return;
            WindowApi.ShowTips(Lang.Tr("成功"), 2f, false);
            Hide();
        }

        /// <summary>
        /// Names come from the prefab's buttons. Unknown names show the generic toast.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickForget": OnClickForget(); break;
                case "OnClickConfirm": OnClickConfirm(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
