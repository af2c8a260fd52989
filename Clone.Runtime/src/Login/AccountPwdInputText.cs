
namespace Clone.Runtime.Login;

/// <summary>The account-password input box: valid password format, or a
/// 6-16 letter+digit combination. Port of AccountPwdInputText.lua.</summary>
[PortOf("AccountPwdInputText.lua")]
public class AccountPwdInputText : BaseAccountInputText
{
    protected override string GetTipsKey() => "密码错误，请输入6-16位字母和数字的组合";

    public override bool IsValid()
    {
        // Only the password rule is checked here; the alert fires on every failure, so each
        // keystroke that leaves an invalid password re-alerts.
        if (!LoginValidation.IsValidAccountPwd(input.text))
        {
            ShowTips();
            return false;
        }
        return true;
    }
}
