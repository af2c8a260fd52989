using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Clone.Core.Olympus {
    /// <summary>
    /// `zeus游戏信息通知` in its text form, as log lines hold it, and as a LUA
    /// table:
    /// <code>[iGameType: 0] [iFreeTotalRound: 3] [iFreeTimes: 0] [lFreeTotalWin: 0] [iAddExp: 0] [szResult: {0, ...}] [szPosItems: {1, ...}] [iRoundNum: 0] [lRoundWin: 2579] [iRoundMultiple: 5] [lSpinWin: 2579] [iSpinMultiple: 5] [iFreeGameMultiple: 0] [lScatterWin: 0]</code>
    /// </summary>
    public static class ZeusRoundText {
        /// <summary>The message's name.</summary>
        public const string MessageName = "zeus游戏信息通知";

        /// <summary>Log line head.</summary>
        public const string LineHead = "【入>>>zeus游戏信息通知】";

        /// <summary>The fields a round carries, in this order.</summary>
        public static IReadOnlyList<string> FieldNames => Names;

        /// <summary>
        /// This order governs both Format and ToLuaTable, and Parse requires every one of these
        /// names.
        /// </summary>
        private static readonly string[] Names = {
            "iGameType", "iFreeTotalRound", "iFreeTimes", "lFreeTotalWin", "iAddExp",
            "szResult", "szPosItems", "iRoundNum", "lRoundWin", "iRoundMultiple",
            "lSpinWin", "iSpinMultiple", "iFreeGameMultiple", "lScatterWin",
        };

        /// <summary>
        /// The fields in text form: every item <c>[name: value]</c>, one space
        /// between, in this order, the boards as <c>{n, n, ...}</c>.
        /// </summary>
        public static string Format(ZeusRoundInfo r) {
            if (r == null) throw new ArgumentNullException(nameof(r));
            if (r.Board == null) throw new ArgumentException("the round has no board", nameof(r));

            StringBuilder sb = new StringBuilder();
            Item(sb, "iGameType", r.GameType);
            Item(sb, "iFreeTotalRound", r.FreeTotalRound);
            Item(sb, "iFreeTimes", r.FreeTimes);
            Item(sb, "lFreeTotalWin", r.FreeTotalWin);
            Item(sb, "iAddExp", r.AddExp);
            // The boards are written from copies, so formatting never hands out the board's own
            // arrays.
            Item(sb, "szResult", r.Board.SymbolsCopy());
            Item(sb, "szPosItems", r.Board.MultipliersCopy());
            Item(sb, "iRoundNum", r.RoundNum);
            Item(sb, "lRoundWin", r.RoundWin);
            Item(sb, "iRoundMultiple", r.RoundMultiple);
            Item(sb, "lSpinWin", r.SpinWin);
            Item(sb, "iSpinMultiple", r.SpinMultiple);
            Item(sb, "iFreeGameMultiple", r.FreeGameMultiple);
            Item(sb, "lScatterWin", r.ScatterWin);
            return sb.ToString();
        }

        /// <summary>The whole log line, `【入>>>zeus游戏信息通知】[iGameType: 0]…[lScatterWin: 0]#`.</summary>
        public static string FormatLine(ZeusRoundInfo r) => LineHead + Format(r) + "#";

        /// <summary>Whether a log line holds this message's head.</summary>
        public static bool IsRoundLine(string line) =>
            line != null && line.IndexOf(LineHead, StringComparison.Ordinal) >= 0;

        /// <summary>
        /// The inverse of <see cref="Format"/>: a whole log line
        /// (`【入>>>zeus游戏信息通知】…#`) or the bare items.
        /// </summary>
        /// <exception cref="FormatException">
        /// Anything that is not one zeus round in the shape above: another
        /// message inside the brackets, a missing, repeated, unknown or
        /// out-of-range field.
        /// </exception>
        public static ZeusRoundInfo Parse(string text) {
            if (text == null) throw new ArgumentNullException(nameof(text));
            // Every item is split before any field is read, so unknown or repeated names are
            // rejected before any value is parsed.
            Dictionary<string, string> raw = SplitItems(StripLine(text), text);

            foreach (string name in raw.Keys) {
                if (Array.IndexOf(Names, name) < 0) throw Bad(text, "unknown field " + name);
            }
            // A field present with an empty value passes this check and then fails in ParseNumber
            // or AsBoard.
            foreach (string name in Names) {
                if (!raw.ContainsKey(name)) throw Bad(text, "missing field " + name);
            }

            ZeusRoundInfo r = new ZeusRoundInfo {
                GameType = AsInt(raw, "iGameType", text),
                FreeTotalRound = AsInt(raw, "iFreeTotalRound", text),
                FreeTimes = AsInt(raw, "iFreeTimes", text),
                FreeTotalWin = AsLong(raw, "lFreeTotalWin", text),
                AddExp = AsInt(raw, "iAddExp", text),
            };
            int[] sym = AsBoard(raw, "szResult", text);
            int[] mult = AsBoard(raw, "szPosItems", text);
            r.Board = new ZeusBoard(sym, mult);
            r.RoundNum = AsInt(raw, "iRoundNum", text);
            r.RoundWin = AsLong(raw, "lRoundWin", text);
            r.RoundMultiple = AsInt(raw, "iRoundMultiple", text);
            r.SpinWin = AsLong(raw, "lSpinWin", text);
            r.SpinMultiple = AsInt(raw, "iSpinMultiple", text);
            r.FreeGameMultiple = AsInt(raw, "iFreeGameMultiple", text);
            r.ScatterWin = AsLong(raw, "lScatterWin", text);
            return r;
        }

        /// <summary>
        /// The round as a LUA table: the fields in this order, the boards as
        /// `{ ... }`, one line, no trailing `,`.
        /// </summary>
        public static string ToLuaTable(ZeusRoundInfo r) {
            if (r == null) throw new ArgumentNullException(nameof(r));
            if (r.Board == null) throw new ArgumentException("the round has no board", nameof(r));
            CultureInfo c = CultureInfo.InvariantCulture;
            return "{ iGameType = " + r.GameType.ToString(c)
                + ", iFreeTotalRound = " + r.FreeTotalRound.ToString(c)
                + ", iFreeTimes = " + r.FreeTimes.ToString(c)
                + ", lFreeTotalWin = " + r.FreeTotalWin.ToString(c)
                + ", iAddExp = " + r.AddExp.ToString(c)
                + ", szResult = { " + string.Join(", ", Strings(r.Board.SymbolsCopy())) + " }"
                + ", szPosItems = { " + string.Join(", ", Strings(r.Board.MultipliersCopy())) + " }"
                + ", iRoundNum = " + r.RoundNum.ToString(c)
                + ", lRoundWin = " + r.RoundWin.ToString(c)
                + ", iRoundMultiple = " + r.RoundMultiple.ToString(c)
                + ", lSpinWin = " + r.SpinWin.ToString(c)
                + ", iSpinMultiple = " + r.SpinMultiple.ToString(c)
                + ", iFreeGameMultiple = " + r.FreeGameMultiple.ToString(c)
                + ", lScatterWin = " + r.ScatterWin.ToString(c)
                + " }";
        }

        // ----- formatting -----

        // Whole numbers and lists alike: `[name: 0]`, `[name: {0, 1, ...}]`.

        private static void Item(StringBuilder sb, string name, long value) {
            // A space is appended only before the second and later items, so the text has no
            // leading space; SplitItems relies on this.
            if (sb.Length > 0) sb.Append(' ');
            sb.Append('[').Append(name).Append(": ")
                .Append(value.ToString(CultureInfo.InvariantCulture)).Append(']');
        }

        private static void Item(StringBuilder sb, string name, int[] values) {
            if (sb.Length > 0) sb.Append(' ');
            sb.Append('[').Append(name).Append(": {").Append(string.Join(", ", Strings(values)))
                .Append("}]");
        }

        private static string[] Strings(int[] values) {
            string[] s = new string[values.Length];
            for (int i = 0; i < values.Length; i++) s[i] = values[i].ToString(CultureInfo.InvariantCulture);
            return s;
        }

        // ----- parsing -----

        private static FormatException Bad(string text, string why) {
            // Long lines are cut to 100 characters in the message, so one bad line cannot flood
            // the exception text.
            string shown = text.Length <= 100 ? text : text.Substring(0, 100) + "...";
            return new FormatException("not a zeus round (" + why + "): " + shown);
        }

        /// <summary>
        /// Strips the bracketed head, which must be <see cref="LineHead"/>, and
        /// a trailing `#` around the items.
        /// </summary>
        private static string StripLine(string text) {
            string body = text.Trim();
            // Only the first 】 is looked for, and the head is the text from the nearest 【 before
            // it; any text ahead of that 【 is dropped.
            int close = body.IndexOf('】');
            if (close >= 0) {
                int open = body.LastIndexOf('【', close);
                if (open < 0) throw Bad(text, "a 】 without a 【");
                string head = body.Substring(open, close - open + 1);
                if (head != LineHead) throw Bad(text, "the message is " + head + ", not " + LineHead);
                body = body.Substring(close + 1);
            }
            // Only one trailing # is removed; with a second one, SplitItems rejects the leftover
            // text.
            if (body.EndsWith("#", StringComparison.Ordinal)) {
                body = body.Substring(0, body.Length - 1);
            }
            return body;
        }

        /// <summary>
        /// The items of `[name: value] [name: value] ...`, the values kept
        /// as written.
        /// </summary>
        private static Dictionary<string, string> SplitItems(string items, string whole) {
            Dictionary<string, string> raw = new Dictionary<string, string>(StringComparer.Ordinal);
            int i = 0;
            while (i < items.Length) {
                if (items[i] != '[') throw Bad(whole, "expected [ at " + i);
                // The ": " is searched from i, so an item missing its ": " can match one in a
                // later item; the sep > end test catches that case.
                int sep = items.IndexOf(": ", i, StringComparison.Ordinal);
                // A value holding ] would end the item early; none of the emitted values contain
                // one.
                int end = items.IndexOf(']', i);
                if (sep < 0 || end < 0 || sep > end) throw Bad(whole, "an item without ': ' or ']' at " + i);
                string name = items.Substring(i + 1, sep - i - 1);
                if (!IsName(name)) throw Bad(whole, "bad field name '" + name + "'");
                if (raw.ContainsKey(name)) throw Bad(whole, "field " + name + " repeats");
                raw[name] = items.Substring(sep + 2, end - sep - 2);
                i = end + 1;
                if (i < items.Length) {
                    // One space between items, then another item.
                    if (items[i] != ' ') throw Bad(whole, "expected one space between items at " + i);
                    i++;
                    // Refuses "[a: 1] " with a trailing space, as well as a double space, which
                    // fails the [ check on the next pass.
                    if (i >= items.Length) throw Bad(whole, "trailing space");
                }
            }
            return raw;
        }

        private static bool IsName(string name) {
            if (name.Length == 0) return false;
            foreach (char c in name) {
                if (!(c >= 'a' && c <= 'z') && !(c >= 'A' && c <= 'Z') && !(c >= '0' && c <= '9')) return false;
            }
            return true;
        }

        // An optional leading `-` and nothing but digits: `+1`, ` 1` and `0x2`
        // are refused, and a 64-bit value may take its full 19 digits.
        private static long ParseNumber(string v, string field, string whole) {
            // sign is 1 when the value starts with '-', so the digit loop skips that character.
            int sign = v.Length > 0 && v[0] == '-' ? 1 : 0;
            if (v.Length == sign) throw Bad(whole, field + " is not an integer: '" + v + "'");
            for (int i = sign; i < v.Length; i++) {
                if (v[i] < '0' || v[i] > '9') throw Bad(whole, field + " is not an integer: '" + v + "'");
            }
            // The digits are already checked, so TryParse fails only on overflow:
            // 9223372036854775808 lands here, while -9223372036854775808 still parses.
            if (!long.TryParse(v, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long n)) {
                throw Bad(whole, field + " does not fit 64 bits: '" + v + "'");
            }
            return n;
        }

        // The 32-bit field parses through the 64-bit parse and a range check,
        // so an overflow surfaces as a FormatException.
        private static int AsInt(Dictionary<string, string> raw, string field, string whole) {
            long n = ParseNumber(raw[field], field, whole);
            if (n < int.MinValue || n > int.MaxValue) throw Bad(whole, field + " does not fit i4: " + n);
            return (int) n;
        }

        private static long AsLong(Dictionary<string, string> raw, string field, string whole) =>
            ParseNumber(raw[field], field, whole);

        // `{n, n, ...}` with one space after each comma, exactly 30 numbers.
        private static int[] AsBoard(Dictionary<string, string> raw, string field, string whole) {
            string v = raw[field];
            if (v.Length < 2 || v[0] != '{' || v[v.Length - 1] != '}') {
                throw Bad(whole, field + " is not a {list}: '" + v + "'");
            }
            string body = v.Substring(1, v.Length - 2);
            // The list is split on ", " exactly, so "{1,2}" gives one part, "1,2", which fails
            // ParseNumber rather than the count check.
            string[] parts = body.Length == 0 ? new string[0] : body.Split(new[] { ", " }, StringSplitOptions.None);
            // An empty {} gives zero parts and fails here, not in ParseNumber.
            if (parts.Length != 30) {
                throw Bad(whole, field + " holds " + parts.Length + " numbers, a board has " + 30);
            }
            int[] n = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) {
                long x = ParseNumber(parts[i], field + "[" + i + "]", whole);
                if (x < int.MinValue || x > int.MaxValue) throw Bad(whole, field + "[" + i + "] does not fit i4: " + x);
                n[i] = (int) x;
            }
            return n;
        }
    }
}
