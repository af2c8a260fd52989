using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Clone.Core.App.Backend;

namespace Clone.Core.Chat.Wire
{
    /// <summary>
    /// The field conversions the chat messages write and read through: JSON values to ints, longs
    /// and text, Base64 text, nested records and arrays, and the length cuts of VerifyLengths.
    /// </summary>
    public static class ChatCodec
    {
        public static int ToInt(object v)
        {
            // A value outside int range throws OverflowException instead of wrapping.
            return checked((int)ToLong(v));
        }

        public static long ToLong(object v)
        {
            switch (v)
            {
                case long l: return l;
                // Fractions truncate toward zero (3.9 gives 3). A value outside long range, or
                // NaN, throws OverflowException.
                case double d: return checked((long)d);
                // Malformed text throws FormatException, not ChatFormatException. Surrounding
                // spaces and a sign are accepted.
                case string s: return long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
                default: throw new ChatFormatException("not a number: " + v);
            }
        }

        public static string ToStr(object v)
        {
            switch (v)
            {
                case string s: return s;
                // Numbers become their invariant text; a bool or null is refused.
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: throw new ChatFormatException("not text: " + v);
            }
        }

        public static string ToBase64(string s)
        {
            // Null encodes as empty text, giving an empty string.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        }

        public static string FromBase64(object v)
        {
            // Text that is not valid Base64 throws FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(ToStr(v)));
        }

        public static JsonObject AsObject(object v, string field)
        {
            var o = v as JsonObject;
            if (o == null) throw new ChatFormatException(field + " is not an object");
            return o;
        }

        /// <summary>Cuts text to max code points, never inside a surrogate pair.</summary>
        public static string ClampString(string s, int max, string field)
        {
            if (s == null || ChatWire.CodePointCount(s) <= max) return s;
            var sb = new StringBuilder();
            int n = 0;
            foreach (int c in ChatWire.CodePoints(s))
            {
                // The loop stops after max code points: max 3 turns "a😀bc" into "a😀b".
                if (n++ == max) break;
                sb.Append(char.ConvertFromUtf32(c));
            }
            Trace.TraceWarning("chat field " + field + " cut to " + max);
            return sb.ToString();
        }

        public static void ClampList<T>(List<T> list, int max, string field)
        {
            if (list.Count <= max) return;
            // The first max entries are kept.
            list.RemoveRange(max, list.Count - max);
            Trace.TraceWarning("chat list " + field + " cut to " + max);
        }

        public static JsonArray BaseArray<T>(List<T> list)
        {
            var a = new JsonArray();
            foreach (T e in list) a.Add(e);
            return a;
        }

        public static JsonArray CustomArray<T>(List<T> list) where T : ChatMessage
        {
            var a = new JsonArray();
            foreach (T e in list) a.Add(e?.EncodeToJson());
            return a;
        }

        /// <summary>Replaces the list's entries with the array's; a null entry stays null.</summary>
        public static void ReadCustomArray<T>(List<T> list, object v, Func<T> make) where T : ChatMessage
        {
            var a = v as JsonArray;
            if (a == null) throw new ChatFormatException("not an array");
            // The list is cleared first, so a failing entry leaves it holding only the entries
            // read before that one.
            list.Clear();
            foreach (object item in a)
            {
                if (item == null)
                {
                    // Null entries are kept so positions match the array.
                    list.Add(null);
                    continue;
                }
                T e = make();
                e.DecodeFromJson(AsObject(item, e.GetMsgName()));
                list.Add(e);
            }
        }

        public static List<int> ReadIntArray(object v)
        {
            var a = v as JsonArray;
            if (a == null) throw new ChatFormatException("not an array");
            var list = new List<int>();
            foreach (object item in a) list.Add(ToInt(item));
            return list;
        }
    }
}
