/*
 * Builds a pack-format string for a named class from a flat table of pairs, where each detail
 * entry is a comma-separated type followed by optional repeat counts. A 't' type pulls in another
 * class's format by recursion, and every result is stored in a cache keyed by class name. Each run
 * of plain fields between nested tables is wrapped in @ and # markers, and a final pass replaces
 * them with alignment options sized to the largest alignment found. The one-argument entry points
 * share one cache under a lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Clone.Core.Net.Messages;

namespace Clone.Core.Net.Wire
{
    public static class LuaFormat
    {
        /// <summary>
        /// Shared by every caller of the string-only overloads and guarded by Gate.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<string, int>> Cache =
            new Dictionary<string, KeyValuePair<string, int>>();

        private static readonly object Gate = new object();

        public static string GetFormatStr(string luaClass)
        {
            int ignored;
            return GetFormatStr(luaClass, out ignored);
        }

        /// <summary>
        /// maxAlign is the largest field alignment found in the class and its nested tables, or 1
        /// when no field sets one.
        /// </summary>
        public static string GetFormatStr(string luaClass, out int maxAlign)
        {
            lock (Gate)
            {
                var built = GetFormatStr(luaClass, WireCatalog.FormatTable, Cache);
                maxAlign = built.Value;
                return built.Key;
            }
        }

        public static KeyValuePair<string, int> GetFormatStr(string fmtCacheKey,
            Func<string, string[]> formatTable, Dictionary<string, KeyValuePair<string, int>> cache)
        {
            KeyValuePair<string, int> hit;
            if (cache.TryGetValue(fmtCacheKey, out hit)) { return hit; }

            string[] fmt = formatTable(fmtCacheKey);
            if (fmt == null)
            {
                throw new WireFormatException("FindClass(" + fmtCacheKey + ") has no format");
            }
            // Entries come in pairs, and only the odd detail entries are read below.
            if (fmt.Length % 2 != 0)
            {
                throw new WireFormatException(fmtCacheKey + ": the format table has an odd length");
            }

            var sb = new StringBuilder();
            int maxAlign = 1;
            int n = fmt.Length;
            for (int i = 0; i < n; i += 2)
            {
                // A detail of 'i2,3' yields i2 repeated three times; several counts multiply, so
                // 'i2,2,3' gives six copies.
                var detail = Trim(Split(fmt[i + 1]));
                string propType = detail.Count > 0 ? detail[0] : "";

                // A nested table goes in already finished, with its own markers replaced, and adds
                // no markers of its own. detail[1] names the nested class, and any later entries
                // repeat its format.
                if (propType == "t")
                {
                    var nested = GetFormatStr(detail[1], formatTable, cache);
                    string part = nested.Key;
                    maxAlign = Math.Max(maxAlign, nested.Value);
                    for (int d = 2; d < detail.Count; d++) { part = Rep(part, detail[d]); }
                    sb.Append(part);
                    continue;
                }

                string prevName = null;
                string nextName = null;
                // fmt[i - 1] is the previous pair's detail. A field opens a run when it is the
                // first entry or follows a nested table.
                if (i - 1 >= 0) { prevName = FirstOrNull(Split(fmt[i - 1])); }
                if (prevName == null || prevName == "t") { sb.Append('@'); }

                maxAlign = GetMaxAlign(propType, maxAlign);
                string prop = propType;
                for (int d = 1; d < detail.Count; d++) { prop = Rep(prop, detail[d]); }
                sb.Append(prop);

                // fmt[i + 3] is the next pair's detail. A field closes the run when it is the last
                // entry or comes before a nested table, so every @ gets a matching #.
                if (i + 3 < n) { nextName = FirstOrNull(Split(fmt[i + 3])); }
                if (nextName == null || nextName == "t") { sb.Append('#'); }
            }

            string result = sb.ToString();
            int guard = 0;
            // Each pass rewrites every balanced @...# span; the guard stops the loop after 10000
            // passes.
            while (result.IndexOf('@') >= 0)
            {
                result = GsubBalanced(result, maxAlign);
                if (++guard > 9999) { break; }
            }

            var built = new KeyValuePair<string, int>(result, maxAlign);
            cache[fmtCacheKey] = built;
            return built;
        }

        public static int GetMaxAlign(string propType, int prevMaxAlign)
        {
            char lead = propType.Length > 0 ? propType[0] : '\0';
            int? align = null;

            if (lead == 'i' || lead == 'I')
            {
                int width;
                string digits = propType.Substring(1);
                if (digits.Length > 0 && IsDigits(digits)
                    && int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out width))
                {
                    align = width;
                }
            }
            else if (lead == 'f') { align = 4; }
            else if (lead == 'd') { align = 8; }

            return align.HasValue && align.Value > prevMaxAlign ? align.Value : prevMaxAlign;
        }

        /// <summary>
        /// Replaces each @ with ' !N' and each # with 'XiN ', where N is maxAlign; in Lua
        /// pack-format terms the first sets the maximum alignment and the second pads to an N-byte
        /// boundary. An @ with no closing # is copied unchanged.
        /// </summary>
        private static string GsubBalanced(string s, int maxAlign)
        {
            string padOpen = " !" + maxAlign.ToString(CultureInfo.InvariantCulture);
            string padClose = "Xi" + maxAlign.ToString(CultureInfo.InvariantCulture) + ' ';

            var sb = new StringBuilder(s.Length + 16);
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '@')
                {
                    int depth = 0;
                    int j = i;
                    for (; j < s.Length; j++)
                    {
                        if (s[j] == '@') { depth++; }
                        else if (s[j] == '#') { depth--; if (depth == 0) { break; } }
                    }
                    if (j < s.Length)
                    {
                        string body = s.Substring(i, j - i + 1);
                        sb.Append(body.Replace("@", padOpen).Replace("#", padClose));
                        i = j + 1;
                        continue;
                    }
                }
                sb.Append(s[i]);
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// A count of zero or less gives an empty string, which drops the field entirely.
        /// </summary>
        private static string Rep(string s, string count)
        {
            int times;
            if (!int.TryParse(count.Trim(), NumberStyles.AllowLeadingSign,
                CultureInfo.InvariantCulture, out times))
            {
                throw new WireFormatException("array count '" + count + "' is not a number");
            }
            if (times <= 0) { return ""; }
            var sb = new StringBuilder(s.Length * times);
            for (int k = 0; k < times; k++) { sb.Append(s); }
            return sb.ToString();
        }

        /// <summary>
        /// Null or empty input gives an empty list rather than a list holding one empty item.
        /// </summary>
        internal static List<string> Split(string s)
        {
            var parts = new List<string>();
            if (string.IsNullOrEmpty(s)) { return parts; }
            parts.AddRange(s.Split(','));
            return parts;
        }

        internal static List<string> Trim(List<string> arr)
        {
            for (int i = 0; i < arr.Count; i++) { arr[i] = arr[i].Trim(); }
            return arr;
        }

        private static string FirstOrNull(List<string> arr)
        {
            return arr.Count > 0 ? arr[0] : null;
        }

        private static bool IsDigits(string s)
        {
            foreach (char c in s)
            {
                if (c < '0' || c > '9') { return false; }
            }
            return true;
        }
    }
}
