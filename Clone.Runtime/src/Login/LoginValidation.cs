using System.Globalization;
using System.Text;

namespace Clone.Runtime.Login;

/// <summary>
/// Pure validation and parsing of login and player-id input.
/// </summary>
public static class LoginValidation
{
    /// <summary>The shortest account byte length accepted.</summary>
    public const int MinLength = 6;

    /// <summary>The longest account byte length accepted.</summary>
    public const int MaxLength = 16;

    /// <summary>
    /// The account rule: 6 ≤ byte length ≤ 16 and every character within
    /// '0'–'9', 'a'–'z', 'A'–'Z'. Null or empty fails.
    /// </summary>
    /// <param name="account">The account under test.</param>
    public static bool IsValidAccount(string? account)
    {
        if (string.IsNullOrEmpty(account))
        {
            return false;
        }

        // Length is measured in UTF-8 bytes; the character check below then limits input to ASCII,
        // where bytes equal characters.
        var length = Encoding.UTF8.GetByteCount(account);
        if (length < MinLength || length > MaxLength)
        {
            return false;
        }

        foreach (var ch in account)
        {
            if (!IsAsciiAlnum(ch))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The account rule, plus at least one letter immediately followed by
    /// a digit, or one digit immediately followed by a letter.
    /// </summary>
    /// <param name="pwd">The password under test.</param>
    public static bool IsValidAccountPwd(string? pwd)
    {
        if (!IsValidAccount(pwd))
        {
            return false;
        }

        // The null-forgiving is sound: IsValidAccount already rejected null.
        for (var i = 0; i + 1 < pwd!.Length; i++)
        {
            var d0 = pwd[i] >= '0' && pwd[i] <= '9';
            var d1 = pwd[i + 1] >= '0' && pwd[i + 1] <= '9';
            var a0 = IsAsciiLetter(pwd[i]);
            var a1 = IsAsciiLetter(pwd[i + 1]);
            // Needs an adjacent letter-digit pair: "aaa111" passes at "a1", while "aaaaaa" and
            // "111111" fail.
            if ((d0 && a1) || (a0 && d1))
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsAsciiLetter(char c)
        => c is >= 'a' and <= 'z' or >= 'A' and <= 'Z';

    private static bool IsAsciiAlnum(char c)
        => IsAsciiLetter(c) || c is >= '0' and <= '9';

    /// <summary>
    /// The player id parse: null when the id is missing, shorter than 9
    /// bytes, non-numeric, the own account's id, or above the int range;
    /// otherwise the parsed id. Failures alert when requested.
    /// </summary>
    /// <param name="uid">The id under test.</param>
    /// <param name="needAlert">Whether to alert on failure.</param>
    /// <param name="errStrKey">The alert key for an invalid id.</param>
    /// <param name="selfStrKey">The key for a self-account hit.</param>
    public static long? CheckUserId(string? uid, bool needAlert = false,
        string errStrKey = "没有找到该玩家", string? selfStrKey = null)
    {
        void Alert(string key)
        {
            if (needAlert)
            {
                Windows.WindowApi.ShowAlert(Windows.Lang.Tr(key));
            }
        }

        // An empty string is not caught here but by the length check below.
        if (uid == null)
        {
            Alert(errStrKey);
            return null;
        }

        const int MinimumIdLength = 9;
        if (Encoding.UTF8.GetByteCount(uid) < MinimumIdLength)
        {
            Alert(errStrKey);
            return null;
        }

        // NumberStyles.Float admits signs, a decimal point and exponents, so "1.0e9" parses; a
        // fraction that does not reduce to a whole number fails the parse.
        if (!long.TryParse(uid,
                NumberStyles.Float,
                CultureInfo.InvariantCulture, out var userId))
        {
            Alert(errStrKey);
            return null;
        }

        // The logged-in account's id, zero before any login.
        var selfId = CloneApp.Session?.UserId ?? 0;
        // Before any login selfId is 0, so an id of 0 is reported with the self key rather than
        // the error key.
        if (userId == selfId)
        {
            // A null selfStrKey still reaches Alert, and so Lang.Tr, when needAlert is true.
            Alert(selfStrKey);
            return null;
        }

        // Ids above int.MaxValue are rejected; int.MaxValue itself passes.
        if (userId > int.MaxValue)
        {
            Alert(errStrKey);
            return null;
        }

        return userId;
    }
}
