/*
 * Shows an account and a password in two text fields and keeps a caller's callback until the
 * window hides. Init binds the texts lazily, so SetInfo and both getters work before any lifecycle
 * method has run. The confirm click hides the window through its WindowHost, and OnHide hands the
 * stored callback over exactly once.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Login
{
    [PortOf("UIShowAccountWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIShowAccountWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIShowAccountWindow";

        private TMP_Text mTxtAccount;
        private TMP_Text mTxtPwd;
        private Action mCallback;
        private bool mInit;

        private void Init()
        {
            // The flag alone guards re-binding, so a text found missing on the first call stays
            // null afterwards.
            if (mInit)
                return;
            mInit = true;
            var lua = LuaHost.Of(this)!;
            mTxtAccount = lua.Obj<TMP_Text>("txtAccount")!;
            mTxtPwd = lua.Obj<TMP_Text>("txtPwd")!;
        }

        /// <summary>Account, password and a callback that runs once, on hide.</summary>
        public void SetInfo(string account, string pwd, Action callback)
        {
            Init();
            mCallback = callback;
            if (mTxtAccount != null) mTxtAccount.text = account;
            if (mTxtPwd != null) mTxtPwd.text = pwd;
        }

        public string AccountText
        {
            // Null when the "txtAccount" text is absent.
            get { Init(); return mTxtAccount != null ? mTxtAccount.text : null; }
        }

        public string PwdText
        {
            get { Init(); return mTxtPwd != null ? mTxtPwd.text : null; }
        }

        public void BeforeShow() { }
        public void OnShow() { }
        public void BeforeHide() { }

        public void OnHide()
        {
            // The field is cleared before the call, so the callback runs at most once per SetInfo,
            // even if OnHide is reached again from inside it.
            var cb = mCallback;
            if (cb == null)
                return;
            mCallback = null;
            cb();
        }

        public void OnButtonClick(string clicked, LuaHost? target)
        {
            if (clicked == "OnClickConfirm")
            {
                GetComponent<WindowHost>()?.Hide();
                return;
            }
            Toast.NotInCloneYet(clicked);
        }
    }
}
