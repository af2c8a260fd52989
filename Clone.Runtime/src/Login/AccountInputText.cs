/*
 * Validates the account field: IsValid checks the input text with LoginValidation.IsValidAccount,
 * calls ShowTips and returns false on failure; GetTipsKey returns this field's tip text key.
 */
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// LoginScene.AccountInputText.lua — the account field and its account grammar.
    /// </summary>
    [PortOf("AccountInputText.lua")]
    public class AccountInputText : BaseAccountInputText
    {
        protected override string GetTipsKey()
        {
            return "账号错误，请输入6-16位字母、数字、字母和数字的组合";
        }

        public override bool IsValid()
        {
            if (!LoginValidation.IsValidAccount(input.text)) { ShowTips(); return false; }
            return true;
        }
    }
}
