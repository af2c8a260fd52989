using System.Text;

namespace Clone.Core.App.Bank
{
    /// <summary>
    /// The bank password rules from BankPasswordPopUp, on the whole string
    /// rather than the screen's per-keystroke guard.
    /// </summary>
    public static class BankPasswordRule
    {
        public const int PasswordLength = 6;
        public const string LengthTipKey = "请输入{1}位数字";
        public const string MismatchTipKey = "两次输入的密码不一致";

        /// <summary>
        /// The popup title: "Set" gets the set title, anything else the
        /// update title.
        /// </summary>
        public static string TitleKey(string type)
        {
            // Exact, case-sensitive match; null and any other value get the update title.
            return type == "Set" ? "设置银行密码" : "修改银行密码";
        }

        /// <summary>CheckInputLength: UTF-8 byte length against 6.</summary>
        public static bool HasValidLength(string password)
        {
            // Bytes, not characters: "12345é" is 7 bytes and fails. Any six one-byte characters
            // pass, because digits are not checked here.
            return Encoding.UTF8.GetByteCount(password ?? "") == PasswordLength;
        }

        /// <summary>
        /// The input field's value filter: strip every Lua space, then drop
        /// the first character when what is left still fails tonumber.
        /// Returns null for a null or empty field value.
        /// </summary>
        public static string FilterValue(string str)
        {
            // Null and empty both return null, not an empty string.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            var stripped = new StringBuilder(str.Length);
            foreach (var c in str)
            {
                if (!IsLuaSpace(c))
                {
                    stripped.Append(c);
                }
            }

            var s = stripped.ToString();
            // tonumber accepts a leading sign and a hex prefix, so those alone
            // drop nothing; any other character keeps the filter alive.
            if (s.Length > 0 && !IsLuaNumber(s))
            {
                // Only the first character is dropped, once per call: "1 2a" strips to "12a",
                // fails, and comes back as "2a", still not a number.
                s = s.Substring(1);
            }
            return s;
        }

        /// <summary>Lua's space class: tonumber strips exactly these.</summary>
        public static bool IsLuaSpace(char c)
        {
            // Tab through carriage return ('\t' to '\r') plus space: the C-locale isspace set.
            return c == ' ' || (c >= '\t' && c <= '\r');
        }

        /// <summary>
        /// tonumber's acceptance test: padded spaces are trimmed, an optional
        /// sign and a 0x hex form are accepted, digits with an optional
        /// fraction, then an optional exponent (p for hex, e otherwise).
        /// </summary>
        public static bool IsLuaNumber(string s)
        {
            if (s == null)
            {
                return false;
            }

            int start = 0, end = s.Length;
            while (start < end && IsLuaSpace(s[start])) start++;
            while (end > start && IsLuaSpace(s[end - 1])) end--;
            if (start >= end)
            {
                return false;
            }

            // A sign with nothing after it, such as "-", is rejected below.
            if (s[start] == '-' || s[start] == '+') start++;
            if (start >= end)
            {
                return false;
            }

            // The hex prefix must follow the sign. "0x" alone has no digits and fails.
            bool hex = end - start >= 2 && s[start] == '0' && (s[start + 1] == 'x' || s[start + 1] == 'X');
            if (hex) start += 2;

            int digits = 0;
            while (start < end && IsDigit(s[start], hex)) { start++; digits++; }
            if (start < end && s[start] == '.')
            {
                start++;
                while (start < end && IsDigit(s[start], hex)) { start++; digits++; }
            }
            // "." alone fails; "5." and ".5" both pass.
            if (digits == 0)
            {
                return false;
            }

            if (start < end && (hex ? (s[start] == 'p' || s[start] == 'P') : (s[start] == 'e' || s[start] == 'E')))
            {
                start++;
                if (start < end && (s[start] == '-' || s[start] == '+')) start++;
                int exponent = 0;
                // Exponent digits are decimal even in hex form: "0x1p4" passes, while "1e" fails.
                while (start < end && s[start] >= '0' && s[start] <= '9') { start++; exponent++; }
                if (exponent == 0)
                {
                    return false;
                }
            }

            // Any leftover character, as in "12a", fails the test.
            return start == end;
        }

        private static bool IsDigit(char c, bool hex)
        {
            return (c >= '0' && c <= '9') || (hex && ((c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')));
        }
    }
}
