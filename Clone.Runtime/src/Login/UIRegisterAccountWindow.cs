/*
 * Registration window that also serves as the base class for windows needing the same account,
 * password and confirm-password inputs. EnsureInit resolves the inputs from the LuaHost once, and
 * Init clears and re-masks the fields; both run on every enable. OnEnable also asks the server
 * whether invites are open and shows or hides the invite row to match. Confirm runs
 * CheckInputInfo, converts an invite code to a user id through LoginValidation.CheckUserId when
 * one applies, and calls LoginFlow.Register, passing 0 when there is no invite.
 */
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
    /// Port of <c>UIRegisterAccountWindow.lua</c>.
    /// <para>
    /// Later windows subclass this one rather than carrying their own
    /// validation. The base exposes <see cref="CheckInputInfo"/> as
    /// <c>protected</c> for exactly that reason.
    /// </para>
    /// </summary>
    [PortOf("UIRegisterAccountWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRegisterAccountWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Shared with subclasses. A null mHost means EnsureInit has not run yet.
        /// </summary>
        protected LuaHost mHost;
        protected BaseAccountInputText mInputAccount;
        protected BaseAccountInputText mInputPwd;
        protected BaseAccountInputText mInputConfirmPwd;
        protected TMP_InputField mInputInviteUser;
        protected GameObject mGoInputInviteUser;

        protected void EnsureInit()
        {
            // Returns once mHost is set, so repeat calls cost nothing.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mInputAccount = mHost.Port<BaseAccountInputText>("inputAccount");
            mInputPwd = mHost.Port<BaseAccountInputText>("inputPwd");
            mInputConfirmPwd = mHost.Port<BaseAccountInputText>("inputConfirmPwd");
            mInputInviteUser = mHost.Obj<TMP_InputField>("inputInviteUser");
            mGoInputInviteUser = mHost.Go("goInputInviteUser");
        }

        private void Awake()
        {
            EnsureInit();
        }

        protected void Init()
        {
            // Requires EnsureInit to have found all three ports.
            mInputAccount.SetText("");
            mInputPwd.SetText("");
            mInputConfirmPwd.SetText("");
            // Forces masked entry on each call. ForceLabelUpdate redraws existing text as masked.
            mInputPwd.input.contentType = TMP_InputField.ContentType.Password;
            mInputConfirmPwd.input.contentType = TMP_InputField.ContentType.Password;
            mInputPwd.input.ForceLabelUpdate();
            mInputConfirmPwd.input.ForceLabelUpdate();
        }

        private void OnEnable()
        {
            EnsureInit();
            Init();

            // IsOpenInvite makes a server request on every enable. The row is hidden when the
            // request fails or the answer is not a boolean.
            if (mGoInputInviteUser != null) mGoInputInviteUser.SetActive(IsOpenInvite());

            if (mInputInviteUser != null)
            {
                // Clears an invite code that no longer checks out.
                if (LoginValidation.CheckUserId(mInputInviteUser.text, false, "没有找到该玩家", null) == null)
                    mInputInviteUser.text = "";
            }
        }

        /// <summary>lua: <c>UIRegisterAccountWindow.IsOpenInvite</c></summary>
        private static bool IsOpenInvite()
        {
            JObject recvObj = CloneApp.Send("config/getInviteOpen.do", null, false);
            // Returns true only when Ret is 0 and data.open is a JSON boolean set to true. A
            // string "true" yields false.
            if (CloneApp.Ret(recvObj) == 0 &&
                recvObj["data"]?["open"]?.Type == JTokenType.Boolean)
            {
                return (bool)recvObj["data"]!["open"]!;
            }
            return false;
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

        private void OnDisable()
        {
            // The click state is reset whenever the window is disabled.
            LoginWindowPc.ResetClickState();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only the confirm handler is routed; any other name is toasted.
            if (clicked == "OnClickConfirm") { OnClickConfirm(); return; }
            Toast.NotInCloneYet(clicked);
        }

        #region Callbacks

        protected virtual void OnClickConfirm()
        {
            if (!CheckInputInfo()) return;

            string account = mInputAccount.GetText();
            string pwd = mInputPwd.GetText();
            long inviteUserId = 0;

            // The invite applies only when the field exists, the field's own GameObject is
            // activeSelf, and it has text. This checks the field's object, not the row toggled in
            // OnEnable.
            bool inviting = mInputInviteUser != null &&
                            mInputInviteUser.gameObject.activeSelf &&
                            !string.IsNullOrEmpty(mInputInviteUser.text);
            if (inviting)
            {
                long? id = LoginValidation.CheckUserId(mInputInviteUser.text, true,
                    "您输入的邀请码格式有误", "输入自己的邀请码无效");
                // A null id stops registration. CheckUserId receives both error messages here.
                if (id == null) return;
                inviteUserId = id.Value;
            }

            LoginFlow.Register(account, pwd, inviteUserId);
        }

        /// <summary>lua: <c>UIRegisterAccountWindow:CheckInputInfo</c></summary>
        protected bool CheckInputInfo()
        {
            string account = mInputAccount.GetText();
            string pwd = mInputPwd.GetText();
            string confirm = mInputConfirmPwd.GetText();

            // The order is fixed: each IsValid check first, then account equals password, then
            // mismatch. For example, account abc with password abc fails on equality even when the
            // confirm entry differs.
            if (!mInputAccount.IsValid()) return false;
            if (!mInputPwd.IsValid()) return false;
            if (!mInputConfirmPwd.IsValid()) return false;

            if (account == pwd)
            {
                ShowTips("密码不能跟账号相同");
                return false;
            }

            if (pwd != confirm)
            {
                ShowTips("两次输入的密码不一致");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every tip goes through Lang.Tr, so callers pass the untranslated key.
        /// </summary>
        protected static void ShowTips(string str)
        {
            WindowApi.ShowAlert(Lang.Tr(str));
        }

        #endregion
    }
}
