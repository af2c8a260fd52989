using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Clone.Core.Chat.Wire
{
    /// <summary>
    /// The line-level parts of the chat protocol: the random exchange text and its MD5 key, the
    /// Caesar cipher on messages above id 255, code points, and the id read off a line.
    /// </summary>
    public static class ChatWire
    {
        const string NumLetters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        public static string RandNumLetterStr(int len, Random rng)
        {
            var sb = new StringBuilder(len);
            for (int i = 0; i < len; i++) sb.Append(NumLetters[rng.Next(NumLetters.Length)]);
            return sb.ToString();
        }

        /// <summary>Lower-case hex MD5 of the UTF-8 text; each side's key is this of its exchange text.</summary>
        public static string Md5Hex(string s)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s ?? "")));
        }

        /// <summary>The code points of the text; a surrogate without its pair comes as itself.</summary>
        public static IEnumerable<int> CodePoints(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsHighSurrogate(s[i]) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
                {
                    yield return char.ConvertToUtf32(s[i], s[i + 1]);
                    i++;
                }
                else
                {
                    yield return s[i];
                }
            }
        }

        public static int CodePointCount(string s)
        {
            int n = 0;
            foreach (int _ in CodePoints(s)) n++;
            return n;
        }

        /// <summary>
        /// What a JSON line may hold: the '\n' that ends it and printable characters. Control
        /// characters are escaped by the writer, and a lone surrogate or U+FFFD means broken UTF-8.
        /// </summary>
        public static bool IsNetPkgCharCode(int c)
        {
            if (c == '\n') return true;
            if (c < 0x20 || c == 0x7F) return false;
            if (c >= 0xD800 && c <= 0xDFFF) return false;
            return c != 0xFFFD && c <= 0x10FFFF;
        }

        /// <summary>
        /// Shifts each ASCII letter by the next key character (mod 26) and leaves everything else,
        /// so digits, punctuation and the id at the front of the line read the same.
        /// </summary>
        public static string CaesarEncrypt(string text, string key)
        {
            return Shift(text, key, 1);
        }

        public static string CaesarDecrypt(string text, string key)
        {
            return Shift(text, key, -1);
        }

        static string Shift(string text, string key, int dir)
        {
            if (string.IsNullOrEmpty(key)) return text;
            var chars = text.ToCharArray();
            int k = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                char a = c >= 'a' && c <= 'z' ? 'a' : c >= 'A' && c <= 'Z' ? 'A' : '\0';
                if (a == '\0') continue;
                int by = key[k++ % key.Length] % 26 * dir;
                chars[i] = (char)(a + ((c - a + by) % 26 + 26) % 26);
            }
            return new string(chars);
        }

        /// <summary>The number after the line's first ':' (the msg_id member), or 0 if there is none.</summary>
        public static int ExportMsgId(string text)
        {
            int i = text.IndexOf(':') + 1;
            if (i == 0) return 0;
            int end = i;
            while (end < text.Length && char.IsAsciiDigit(text[end])) end++;
            return int.TryParse(text.AsSpan(i, end - i), out int id) ? id : 0;
        }
    }
}
