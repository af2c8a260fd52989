using System;
using System.Globalization;
using System.Text;
using Clone.Core.App.Backend;

namespace Clone.Core.Chat.Wire
{
    /// <summary>Text that is not well-formed JSON.</summary>
    public sealed class ChatFormatException : Exception
    {
        public ChatFormatException(string message) : base(message) { }
    }

    /// <summary>
    /// Reads JSON text into the JSON model: <see cref="JsonObject"/>, <see cref="JsonArray"/>,
    /// string, bool, null, and numbers as long when whole and in range, else double.
    /// </summary>
    public static class ChatJsonReader
    {
        /// <summary>
        /// Throws ChatFormatException on null text, malformed text, or anything but whitespace
        /// after the single top-level value.
        /// </summary>
        public static object Parse(string json)
        {
            if (json == null) throw new ChatFormatException("no text");
            int pos = 0;
            SkipSpace(json, ref pos);
            object value = ReadValue(json, ref pos, 0);
            SkipSpace(json, ref pos);
            if (pos != json.Length) throw Fault(json, pos, "text after the value");
            return value;
        }

        /// <summary>
        /// Limits recursion, so text nested deeper than this many containers throws instead of
        /// exhausting the stack.
        /// </summary>
        const int MaxDepth = 256;

        static object ReadValue(string s, ref int pos, int depth)
        {
            if (depth > MaxDepth) throw Fault(s, pos, "nested too deep");
            if (pos >= s.Length) throw Fault(s, pos, "unexpected end");
            char c = s[pos];
            switch (c)
            {
                case '{': return ReadObject(s, ref pos, depth);
                case '[': return ReadArray(s, ref pos, depth);
                case '"': return ReadString(s, ref pos);
                case 't': Expect(s, ref pos, "true"); return true;
                case 'f': Expect(s, ref pos, "false"); return false;
                case 'n': Expect(s, ref pos, "null"); return null;
                default:
                    if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber(s, ref pos);
                    throw Fault(s, pos, "unexpected '" + c + "'");
            }
        }

        static JsonObject ReadObject(string s, ref int pos, int depth)
        {
            var o = new JsonObject();
            pos++;
            SkipSpace(s, ref pos);
            // The empty object is handled before the loop because the loop requires a key. This
            // also means a trailing comma, as in {"a":1,}, throws "a key was expected".
            if (pos < s.Length && s[pos] == '}')
            {
                pos++;
                return o;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"') throw Fault(s, pos, "a key was expected");
                string key = ReadString(s, ref pos);
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != ':') throw Fault(s, pos, "':' was expected");
                pos++;
                SkipSpace(s, ref pos);
                o.Add(key, ReadValue(s, ref pos, depth + 1));
                SkipSpace(s, ref pos);
                if (pos >= s.Length) throw Fault(s, pos, "unexpected end");
                if (s[pos] == ',') { pos++; continue; }
                if (s[pos] == '}') { pos++; return o; }
                throw Fault(s, pos, "',' or '}' was expected");
            }
        }

        static JsonArray ReadArray(string s, ref int pos, int depth)
        {
            var a = new JsonArray();
            pos++;
            SkipSpace(s, ref pos);
            // After a comma the loop reads a value, so a trailing comma, as in [1,], throws at the
            // ']'.
            if (pos < s.Length && s[pos] == ']')
            {
                pos++;
                return a;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                a.Add(ReadValue(s, ref pos, depth + 1));
                SkipSpace(s, ref pos);
                if (pos >= s.Length) throw Fault(s, pos, "unexpected end");
                if (s[pos] == ',') { pos++; continue; }
                if (s[pos] == ']') { pos++; return a; }
                throw Fault(s, pos, "',' or ']' was expected");
            }
        }

        static string ReadString(string s, ref int pos)
        {
            pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= s.Length) throw Fault(s, pos, "unterminated string");
                char c = s[pos++];
                if (c == '"') return sb.ToString();
                // Raw characters below 0x20 must arrive escaped. The position points at the
                // offending character, not past it.
                if (c < 0x20) throw Fault(s, pos - 1, "control character in a string");
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= s.Length) throw Fault(s, pos, "unterminated escape");
                char e = s[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        // The length check comes first so Substring never runs past the end.
                        // Exactly four hex digits are taken, and no sign or space is accepted.
                        if (pos + 4 > s.Length ||
                            !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int code))
                        {
                            throw Fault(s, pos, "bad \\u escape");
                        }
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        throw Fault(s, pos - 1, "bad escape '\\" + e + "'");
                }
            }
        }

        static object ReadNumber(string s, ref int pos)
        {
            int start = pos;
            if (s[pos] == '-') pos++;
            int digits = pos;
            while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9') pos++;
            if (pos == digits) throw Fault(s, pos, "a digit was expected");
            bool whole = true;
            if (pos < s.Length && s[pos] == '.')
            {
                whole = false;
                pos++;
                int frac = pos;
                while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9') pos++;
                if (pos == frac) throw Fault(s, pos, "a digit was expected");
            }
            if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
            {
                whole = false;
                pos++;
                if (pos < s.Length && (s[pos] == '+' || s[pos] == '-')) pos++;
                int exp = pos;
                while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9') pos++;
                if (pos == exp) throw Fault(s, pos, "a digit was expected");
            }
            string text = s.Substring(start, pos - start);
            // A whole number that does not fit a long falls through to double: 9223372036854775808
            // comes back as 9.223372036854776E+18.
            if (whole && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l))
            {
                return l;
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static void Expect(string s, ref int pos, string word)
        {
            // Every character must match, so "nul" or "tRue" throws. Text right after the word, as
            // in "trueX", is left for the caller to reject.
            if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0) throw Fault(s, pos, "'" + word + "' was expected");
            pos += word.Length;
        }

        /// <summary>
        /// Only the four JSON whitespace characters are skipped. Any other space character is a
        /// format error.
        /// </summary>
        static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && (s[pos] == ' ' || s[pos] == '\t' || s[pos] == '\n' || s[pos] == '\r')) pos++;
        }

        static ChatFormatException Fault(string s, int pos, string what)
        {
            // The position is a character index into the text, not a line and column.
            return new ChatFormatException(what + " at " + pos);
        }
    }
}
