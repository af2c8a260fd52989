using System;
using Clone.Runtime.Windows;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Lua <c>AccountManager</c>: the account helpers of the standalone build. Login state =
    /// active scene is Boot (lua <c>IsLogin</c>).
    /// </summary>
    public static class AccountFlow
    {
        /// <summary>lua <c>m_sCountryCode</c>; fixed on this build.</summary>
        public const string CountryCode = "0020";

        /// <summary>
        /// Being logged in is judged only by the Boot scene being active.
        /// </summary>
        public static bool IsLogin => SceneManager.GetActiveScene().name == "Boot";

        /// <summary>lua <c>GetAccountNum</c>: the account of the current session.</summary>
        public static string LoginAccountNum => CloneApp.Session?.AccountName ?? "";

        /// <summary>lua <c>SetAccountPwdEmpty</c>: drops one account's cached password (soft reset,
        /// "possibly wrong password"). No saved-password cache on this build — logs the intent.</summary>
        public static void SetAccountPwdEmpty(string account)
        {
            // Only a note is logged; no stored password is cleared.
            CloneApp.Note($"SetAccountPwdEmpty('{account}'): no saved-password cache on the PC build");
        }

        /// <summary>lua <c>ReturnLogin</c>: login-scene arrival logic for whatever scene is active.</summary>
        public static void ReturnLogin()
        {
            // Already in the login state, so no scene is reloaded.
            if (IsLogin) return;
            CloneApp.Note("ReturnLogin -> LoginScene");
            SceneFlow.LoadLogin();
        }

        /// <summary>lua <c>GetRandomKey</c> (login-session key, time-derived).</summary>
        public static string RandomKey() => Core.App.Backend.PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        /// <summary>lua <c>EncryptWithAES</c>: key = m_randomKey each call.</summary>
        public static string Aes(string text, string randomKey) => Core.App.Backend.PasswordCodec.Encrypt(text ?? "", randomKey);

        /// <summary>lua <c>ShowTips</c> → nearest native toast surface.</summary>
        public static void ShowTips(string zhKey) => WindowApi.ShowAlert(Lang.Tr(zhKey));

        /// <summary>Lua <c>UIMgr:ShowWindow</c> for an instance-specific window: hands the window's
        /// component of type <typeparamref name="T"/> to <paramref name="setup"/>. Degrades to a
        /// toast when the window isn't migrated yet.</summary>
        public static bool ShowWindow<T>(string name, Action<T> setup = null) where T : UnityEngine.Component
        {
            var ws = WindowSystem.Current;
            // Returns false and shows a toast when no window system exists or the name is not
            // registered.
            if (ws == null || !WindowRegistry.Has(name)) { Toast.NotInCloneYet(name); return false; }
            ws.UI.ShowWindow(name, w =>
                { T view = (w.View as WindowHost)?.GetComponent<T>(); if (view != null) setup?.Invoke(view); });
            return true;
        }

        /// <summary>lua <c>GetPhoneNumByKey(key_sData_PHONE)</c>, read off <see cref="AccountBind.Info"/>.</summary>
        public static string BindMobile() => AccountBind.Info.BindMobile;
        public static void SetBindMobile(string phone) => AccountBind.Info.SetBindMobile(phone);

        public static readonly bool IsWindows = true;
        public static readonly bool IsOtherGoogle = false;
    }
}
