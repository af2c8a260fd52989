using System;
using Clone.Core.App.Backend;
using Clone.Core.App.Bank;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIBankPwdHelper.lua</c>: pwd-length constant,
    /// title-text builder, length-tip gate, random-key base64, aes enc.
    /// </summary>
    public static class UIBankPwdHelper
    {
        public static string GetTitleText(string type) => Lang.Tr(BankPasswordRule.TitleKey(type));

        /// <summary>
        /// The single 6-digit length used by both windows' SetLength and by the length tip.
        /// </summary>
        public static int GetPasswordLength() => 6;

        /// <summary>
        /// Length gate: a valid value passes silently; otherwise the tip
        /// "请输入{1}位数字" is shown via <c>ShowTips</c> and false is
        /// returned, so the caller skips its send.
        /// </summary>
        public static bool CheckShowLengthTips(string password)
        {
            if (!BankPasswordRule.HasValidLength(password))
            {
                // {1} is filled with the length, e.g. "请输入6位数字".
                WindowApi.ShowTips(Lang.Tr("请输入{1}位数字", GetPasswordLength()), 2f, false);
                return false;
            }
            return true;
        }

        /// <summary>Random key built from the current Unix time in seconds.</summary>
        public static string GetRandomKey() => PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        public static string AesEncryption(string content, string randomKey) => PasswordCodec.Encrypt(content, randomKey);

        /// <summary>
        /// <c>UIBankPwdHelper.BindBankPassword</c>: unbound phone ⇒ a tip and
        /// the bind-phone window; else the change window or the
        /// set-password captcha chain.
        /// </summary>
        public static void BindBankPassword()
        {
            // Without IsBind(3), a tip shows and the bind-phone window opens. With it, an existing
            // bank password leads to the change window; otherwise the captcha chain opens in "Set"
            // mode.
            bool has = AccountBind.HasBankPassword;
            if (AccountBind.Info.IsBind(3))
            {
                if (has) AccountBind.Show("UIBankChangePwdWindow", "068 UIBankChangePwdWindow");
                else AccountBind.ShowAsync<UIBankPwdCaptchaWindow>("UIBankPwdCaptchaWindow",
                    w => w.SetUseType("Set"), "070 UIBankPwdCaptchaWindow");
            }
            else
            {
                WindowApi.ShowTips(Lang.Tr("您尚未绑定手机号码，请先绑定手机号码"), 2f, false);   // contract pop; help.key text
                AccountBind.Show("UIBindPhoneWindow", "075 UIBindPhoneWindow");
            }
        }
    }
}
