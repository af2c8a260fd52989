/*
 * Changes the logged-in account's password. Init looks up the widgets once and is called at the
 * top of the lifecycle methods and handlers that use them. Awake sets the starting layout, and
 * OnEnable shows the bound mobile number masked, or hides it when none is bound. Confirm checks
 * that the two new entries match and that each input is valid, then sends the old and new
 * passwords, both encrypted with one random key, to changePassword.do. Success hides the window
 * and clears the account's cached password. On Windows it then returns to login; elsewhere it
 * first shows the new credentials.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Clone.Core.App;
using Clone.Core.App.Account;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using static Clone.Runtime.Windows.Lang;
using WindowApi = Clone.Runtime.Windows.WindowApi;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UIChangeAccountPwdWindow.lua</c>.
    /// </summary>
    [PortOf("UIChangeAccountPwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIChangeAccountPwdWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIChangeAccountPwdWindow";

        private GameObject mGoOriginalPwd;
        private GameObject mGoCaptchaCheck;
        private GameObject mGoForget;
        private UICountDown mCountDown;
        private TMP_Text mTxtPhoneNum;
        private BaseAccountInputText mInputOriginalPwd;
        private BaseAccountInputText mInputNewPwd;
        private BaseAccountInputText mInputConfirmNewPwd;
        /// <summary>
        /// Set on the first Init so later calls return immediately.
        /// </summary>
        private bool mInit;

        private void Init()
        {
            if (mInit) return;
            mInit = true;

            LuaHost h = LuaHost.Of(this);
            mGoOriginalPwd = h.Go("goOriginalPwd");
            mGoCaptchaCheck = h.Go("goCaptchaCheck");
            mCountDown = h.Port<UICountDown>("countDown");
            mTxtPhoneNum = h.Obj<TMP_Text>("txtPhoneNum");
            mInputOriginalPwd = h.Port<BaseAccountInputText>("inputOriginalPwd");
            mInputNewPwd = h.Port<BaseAccountInputText>("inputNewPwd");
            mInputConfirmNewPwd = h.Port<BaseAccountInputText>("inputConfirmNewPwd");
            mGoForget = h.Go("goForget");
        }

        private void Awake()
        {
            Init();
            // Starts with the original-password row shown and the captcha row hidden. The phone
            // label stays hidden until OnEnable finds a bound number, and the forget link is
            // hidden when AccountFlow.IsOtherGoogle is set.
            mGoCaptchaCheck?.SetActive(false);
            mGoOriginalPwd?.SetActive(true);
            if (mTxtPhoneNum != null) mTxtPhoneNum.gameObject.SetActive(false);
            mGoForget?.SetActive(!AccountFlow.IsOtherGoogle);
        }

        private void OnEnable()
        {
            Init();

            string bindNum = AccountFlow.BindMobile();
            // Only null counts as having no bound number. Any other string is masked and shown.
            if (bindNum == null)
            {
                if (mTxtPhoneNum != null) mTxtPhoneNum.gameObject.SetActive(false);
                return;
            }

            if (mTxtPhoneNum != null)
            {
                mTxtPhoneNum.gameObject.SetActive(true);
                // The label combines the translated caption with the masked number from
                // AccountWindowRules.MaskPhone.
                mTxtPhoneNum.text = $"{Tr("手机号码")}: {AccountWindowRules.MaskPhone(bindNum)}";
            }
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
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
                case "OnPullTokenClick": OnPullTokenClick(); return;
                case "OnClickForget": OnClickForget(); return;
                case "OnClickConfirm": OnClickConfirm(); return;
                // Releasing the captcha button is ignored rather than toasted.
                case "OnPullTokenUnClick":
                    return;
                default:
                    Toast.NotInCloneYet(clicked);
                    return;
            }
        }

        #region Callbacks

        private void OnPullTokenClick()
        {
            Init();
            JObject result = CloneApp.Send("captcha/sendChangePasswordCaptcha.do");
            // The countdown starts only when the captcha request returns OK.
            if (HttpResult.Ok(result)) mCountDown?.StartCountDown();
        }

        private void OnClickForget()
        {
            // Pre-fills the forget-password window with the logged-in account name, not text typed
            // here, then hides this window.
            string account = AccountFlow.LoginAccountNum;
            AccountFlow.ShowWindow<UIForgetPwdWindow>(
                "UIForgetPwdWindow", win => win.SetInfo(account));
            Hide();
        }

        private void OnClickConfirm()
        {
            Init();

            string pwd = mInputNewPwd.GetText();
            string confirm = mInputConfirmNewPwd.GetText();
            // The mismatch is checked before IsValid, so two different entries get the mismatch
            // tip even if either one is invalid.
            if (pwd != confirm)
            {
                AccountFlow.ShowTips("两次输入的密码不一致");
                return;
            }

            if (!mInputNewPwd.IsValid() || !mInputConfirmNewPwd.IsValid()) return;

            string oldPwd = mInputOriginalPwd.GetText();
            // The original password is checked last, after both new entries have passed.
            if (!mInputOriginalPwd.IsValid()) return;

            SendPhoneCaptchaRequest(oldPwd, pwd);
        }

        private void SendPhoneCaptchaRequest(string oldPwd, string newPwd)
        {
            // One random key encrypts both passwords and is sent with them.
            string randomKey = AccountFlow.RandomKey();
            Dictionary<string, string> reqData = new Dictionary<string, string>
            {
                ["randomKey"] = randomKey,
                ["accountPassword"] = AccountFlow.Aes(oldPwd, randomKey),
                ["accountNewPassword"] = AccountFlow.Aes(newPwd, randomKey),
            };

            JObject recvObj = CloneApp.Send("account/changePassword.do", reqData);
            if (!HttpResult.Ok(recvObj)) return;

            // Hides before the rest of the success path. The new password is read back from the
            // field afterwards, and the field still holds its text.
            Hide();
            string account = AccountFlow.LoginAccountNum;
            // lua: clear the cached password for this account.
            AccountFlow.SetAccountPwdEmpty(account);

            // On Windows the flow goes straight back to login. Otherwise UIShowAccountWindow shows
            // the account and new password and returns to login through its callback.
            if (AccountFlow.IsWindows)
            {
                AccountFlow.ReturnLogin();
                return;
            }

            string pwd = mInputNewPwd.GetText();
            AccountFlow.ShowWindow<UIShowAccountWindow>("UIShowAccountWindow",
                win => win.SetInfo(account, pwd, AccountFlow.ReturnLogin));
        }

        private void Hide()
        {
            GetComponent<WindowHost>()?.Hide();
        }

        #endregion
    }
}
