namespace Clone.Core.App.SpinText;

/// <summary>String helpers.</summary>
public static class LuaString
{
    /// <summary>Cut the string after <paramref name="length"/> characters, appending "..." only when
    /// there were more. A UTF-16 surrogate pair is consumed in one step and counts once.</summary>
    public static string GetAbbrStr(string str, int length = 9)
    {
        if (str == null)
        {
            return "";
        }
        // Counts characters kept so far; a surrogate pair adds one, so "abc" with length 2 gives
        // "ab...".
        int kept = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (kept == length)
            {
                // The cut happens only when a further character exists, so a string of exactly
                // length characters is returned unchanged.
                return str.Substring(0, i) + "...";
            }
            // A lone high surrogate at the end has no partner to skip and counts as one character.
            if (char.IsHighSurrogate(str[i]) && i + 1 < str.Length)
            {
                i++;
            }
            kept++;
        }
        return str;
    }
}
