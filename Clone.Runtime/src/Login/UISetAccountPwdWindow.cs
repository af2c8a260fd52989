/*
 * Completes a forgotten-password reset. SetInfo stores the reset token and account, and the user
 * enters the new password twice. Confirm checks both inputs and that they match, then posts the
 * account, the encrypted password, the random key and the token to resetPassword.do. On success
 * the window hides, the account's cached password is cleared, and the new credentials are shown;
 * closing that view returns to login only when AccountFlow.IsLogin is false.
 */
using System.Collections.Generic;
using UnityEngine;
using Clone.Core.App;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UISetAccountPwdWindow.lua</c> — the reset step following a
    /// forgotten-password captcha.
    /// </summary>
    [PortOf("UISetAccountPwdWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISetAccountPwdWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UISetAccountPwdWindow";

        private BaseAccountInputText mInputPwd;
        private BaseAccountInputText mInputConfirmPwd;
        private string mToken;
        private string mAccount;
        /// <summary>
        /// Set on the first Init so the lookups run once.
        /// </summary>
        private bool mInit;

        private void Init()
        {
            if (mInit) return;
            mInit = true;

            LuaHost h = LuaHost.Of(this);
            mInputPwd = h.Port<BaseAccountInputText>("inputPwd");
            mInputConfirmPwd = h.Port<BaseAccountInputText>("inputConfirmPwd");
        }

        private void OnEnable()
        {
            Init();
            // Inputs clear on each enable. The token and account persist until SetInfo is called
            // again.
            mInputPwd?.SetText("");
            mInputConfirmPwd?.SetText("");
        }

        /// <summary>lua: <c>SetData</c></summary>
        public void SetInfo(string resetPasswordToken, string account)
        {
            // Stores the values without checks; a null token or account is sent as is.
            mToken = resetPasswordToken;
            mAccount = account;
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
            if (clicked == "OnClickConfirm") { OnClickConfirm(); return; }
            Toast.NotInCloneYet(clicked);
        }

        #region Callbacks

        private void OnClickConfirm()
        {
            Init();
            string pwd = mInputPwd.GetText();
            string confirm = mInputConfirmPwd.GetText();

            // Validity is checked before the match here, the reverse of the change-password
            // window's order.
            if (!mInputPwd.IsValid() || !mInputConfirmPwd.IsValid()) return;
            if (pwd != confirm)
            {
                AccountFlow.ShowTips("两次输入的密码不一致");
                return;
            }

            // A fresh random key encrypts the password and is sent with it.
            string randomKey = AccountFlow.RandomKey();
            var reqData = new System.Collections.Generic.Dictionary<string, string>
            {
                ["accountName"] = mAccount,
                ["accountPassword"] = AccountFlow.Aes(pwd, randomKey),
                ["randomKey"] = randomKey,
                ["resetPasswordToken"] = mToken,
            };

            JObject recvObj = CloneApp.Send("account/resetPassword.do", reqData, false);
            if (!HttpResult.Ok(recvObj)) return;

            OnReset();
        }

        private void OnReset()
        {
            GetComponent<WindowHost>()?.Hide();

            // Clears the cached password for the reset account, so a stored old password is not
            // reused.
            AccountFlow.SetAccountPwdEmpty(mAccount);

            string account = mAccount;
            // The new password is read back from the field after hiding; the field still holds its
            // text.
            string pwd = mInputPwd.GetText();
            AccountFlow.ShowWindow<UIShowAccountWindow>("UIShowAccountWindow", win => win.SetInfo(account, pwd, () =>
            {
                // Returns to login only when no session is active; a logged-in user just stays
                // where they were.
                if (!AccountFlow.IsLogin) AccountFlow.ReturnLogin();
            }));
        }

        #endregion

        /// <summary>
        /// Read-only views of the values stored by SetInfo.
        /// </summary>
        public string Token => mToken;
        public string Account => mAccount;
    }
}
