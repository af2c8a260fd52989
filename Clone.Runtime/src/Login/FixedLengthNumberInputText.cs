using System.Text;
using Clone.Core.App.Bank;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Login;

/// <summary>
/// The fixed-length all-numbers input box: exactly <c>mLength</c> bytes
/// passes, anything else alerts and fails. Port of
/// FixedLengthNumberInputText.lua.
/// </summary>
[PortOf("FixedLengthNumberInputText.lua")]
public class FixedLengthNumberInputText : BaseAccountInputText
{
    /// <summary>
    /// Zero until SetLength runs, so only empty text passes until then.
    /// </summary>
    private int mLength;

    protected override string GetTipsKey() =>
        "账号错误，请输入6-16位字母、数字、字母和数字的组合";

    /// <summary>Port of SetLength(length): the required byte length.</summary>
    public void SetLength(int length) => mLength = length;

    /// <summary>Port of ShowTips(): the localized "请输入x位数字" toast.</summary>
    public override void ShowTips()
        => WindowApi.ShowTips(Lang.Tr("请输入{1}位数字", mLength), 2f, false);

    /// <summary>Port of IsValid(): the UTF-8 byte length of the text must
    /// equal the required byte length; otherwise the toast, life 2, and
    /// false.</summary>
    public override bool IsValid()
    {
        // Byte count, not character count: a two-byte UTF-8 character counts twice, so "12é4" is 5
        // bytes. Null text is counted as 0 bytes.
        if (Encoding.UTF8.GetByteCount(input.text ?? "") != mLength)
        {
            ShowTips();
            return false;
        }
        return true;
    }

    /// <summary>Port of SetText(): reset the field to "".</summary>
    public void SetText() => SetText("");

    /// <summary>Port of OnValueChanged(str): writes the bank-password
    /// filter's result back when it yields one.</summary>
    public override void OnValueChanged(string str)
    {
        // Replaces the base whitespace cleaning and the validity check; a null result leaves the
        // field untouched and raises no toast.
        var filtered = BankPasswordRule.FilterValue(str);
        if (filtered == null)
        {
            return;
        }

        input.text = filtered;
    }
}
