/*
 * Number formatting for UI text: conversion between stored and displayed coin amounts, Lua-style
 * flooring and rounding, thousands separators, K/M/B abbreviations and TextMeshPro sprite strings.
 * The rounding helpers return LuaNumber values, so integral results print without a fraction. The
 * sprite helpers wrap each character of an already formatted string in its own sprite tag.
 */
using System;
using System.Globalization;

namespace Clone.Core.App.Numbers {
    /// <summary>
    ///     数字格式化工具。
    /// </summary>
    public static class NumberUtil {
        public const long DefaultGoldScale = 1L;

        public const string GoldSpriteTag = "<sprite name=\"gold\">";

        /// <summary>展示金币值 = 金币值 × CoinScalingMultiple。</summary>
        public static long GetDisplayJQ(long jq, long goldScale) => jq * goldScale;

        /// <summary>从展示金币值还原真实金币值。</summary>
        public static long RevertDisplayJQ(long displayValue, long goldScale) =>
            (long)Math.Floor((double)displayValue / goldScale);

        /// <summary>道具展示数量：propId==0（金币）时乘以 CoinScalingMultiple，其余原样。</summary>
        public static long GetDisplayPropNum(int propId, long value, long goldScale) =>
            propId == 0 ? GetDisplayJQ(value, goldScale) : value;

        #region 四舍五入

        /// <summary>按浮点串重新解析后取整，解析失败时原样返回浮点。</summary>
        public static LuaNumber SafeFloor(double num) {
            // Printing with 14 significant digits and parsing back absorbs binary error before
            // flooring. For example, 2.9999999999999996 prints as "3.0" and floors to 3 rather
            // than 2.
            return double.TryParse(LuaNumber.FloatToString(num),
                NumberStyles.Float | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                CultureInfo.InvariantCulture, out double reparsed)
                ? LuaNumber.Floor(reparsed)
                : LuaNumber.Float(num);
        }

        /// <summary>
        /// Integers are already exact and come back unchanged as integer LuaNumbers.
        /// </summary>
        public static LuaNumber SafeFloor(long num) => LuaNumber.Int(num);

        /// <summary>保留 N 位小数（只舍不入）。</summary>
        public static double FloorRound(double num, int numDecimalPlaces) {
            double magnitude = Math.Pow(10, numDecimalPlaces);
            // FloorRound(1.239, 2) scales to about 123.9, floors that to 123 and returns 1.23.
            return SafeFloor(num * magnitude).ToDouble() / magnitude;
        }

        /// <summary>保留 N 位小数（四舍五入）。</summary>
        public static double Round(double num, int numDecimalPlaces) {
            double magnitude = Math.Pow(10, numDecimalPlaces);
            // Adding 0.5 before flooring rounds to the nearest value, with halves going up.
            // Round(1.234, 2) floors 123.9 to 123 and returns 1.23.
            return SafeFloor(num * magnitude + 0.5).ToDouble() / magnitude;
        }

        /// <summary>保留 N 位小数（只舍不入），结果为整数时返回整数。</summary>
        public static LuaNumber NumToFixed(double num, int n) {
            double tempNum = FloorRound(num, n);
            LuaNumber tempInt = LuaNumber.Floor(tempNum);
            // Integral results come back as integers, so 3.0 prints as "3" while 2.5 stays a
            // float. This is why Number2stringWithDecimal prints "1M" for one million rather than
            // "1.0M".
            return tempNum == tempInt.ToDouble() ? tempInt : LuaNumber.Float(tempNum);
        }

        #endregion

        #region 每三位加逗号

        public static string GetCommaString(long value) => GetCommaString(LuaNumber.Int(value));

        public static string GetCommaString(double value) => GetCommaString(LuaNumber.Float(value));

        public static string GetCommaString(LuaNumber value) {
            string src = value.ToString().TrimStart('-');
            if (src.Length == 0) {
                return "";
            }
            int len = src.Length;
            // Floats keep their ToString form, so an integral float such as 1234.0 comes out as
            // "1,234.0".
            int dotIndex = src.IndexOf('.');
            int intEnd = dotIndex >= 0 ? dotIndex : len;
            var reversed = new System.Text.StringBuilder();
            if (intEnd < len) {
                // 小数部分逆序写入
                for (int i = len - 1; i >= intEnd; i--) {
                    reversed.Append(src[i]);
                }
            }

            // 整数部分逆序写入，每第 3 位后插逗号
            int count = 1;
            // With "1234567.89" the builder first gets "98." and then "765,432,1"; reversed, that
            // gives "1,234,567.89".
            for (int i = intEnd; i >= 1; i--) {
                reversed.Append(src[i - 1]);
                if (count % 3 == 0) {
                    reversed.Append(',');
                }

                count++;
            }

            // 末位是逗号时删去
            if (reversed.Length > 0 && reversed[reversed.Length - 1] == ',') {
                // A digit count that is a multiple of three, as in "123456", leaves a trailing
                // comma here that would otherwise become a leading one.
                reversed.Length--;
            }

            // 整个串反转恢复正序
            char[] forward = reversed.ToString().ToCharArray();
            Array.Reverse(forward);
            string reReversed = new string(forward);
            // The leading sign is added from the value; the minus from ToString is dropped before
            // the digit loop.
            return value.ToDouble() < 0 ? "-" + reReversed : reReversed;
        }

        #endregion

        #region 数字到汉译 k m b

        /// <summary>
        ///     数字转换字符串：达到 M/B 时带后缀，否则每三位加逗号。
        /// </summary>
        public static string Number2stringWithDecimal(
            double value,
            int deciamalNum = 2,
            double targetK = 1000,
            double targetM = 1000000,
            double targetB = 1000000000) {
            bool neg = value < 0;
            double abs = Math.Abs(value);
            LuaNumber rounded;
            // Non-integral values below targetM are truncated, not rounded, to deciamalNum
            // decimals, so 1234.5678 gives "1,234.56". Every other value is floored to an integer
            // first.
            if (deciamalNum != 0 && abs < targetM && abs % 1 != 0) {
                double magnitude = Math.Pow(10, deciamalNum);
                rounded = LuaNumber.Float(Math.Floor(abs * magnitude) / magnitude);
            } else {
                rounded = LuaNumber.Floor(abs);
            }

            double roundedNum = rounded.ToDouble();

            string str;
            if (roundedNum >= targetM && roundedNum < targetB) {
                // 2,345,678 divides to 2.345678, NumToFixed truncates that to 2.34, and the result
                // is "2.34M".
                str = NumToFixed(roundedNum / targetM, deciamalNum) + "M";
            } else if (roundedNum >= targetB) {
                str = NumToFixed(roundedNum / targetB, deciamalNum) + "B";
            } else {
                str = GetCommaString(rounded);
            }

            // The suffix and separator steps work on the absolute value; the sign is added only
            // here.
            return neg ? "-" + str : str;
        }

        public static string Number2stringWithDecimal(long value, int deciamalNum = 2) =>
            Number2stringWithDecimal((double)value, deciamalNum);

        /// <summary>数字转换字符串，超过等于 K 才带 K。</summary>
        public static string Number2stringWithDecimalAndKilo(
            double value,
            int deciamalNum = 2,
            double targetK = 1000,
            double targetM = 1000000,
            double targetB = 1000000000) {
            string str =
                Number2stringWithDecimal(value, deciamalNum, targetK, targetM, targetB);
            // Only values in [targetK, targetM) are re-formatted, so negatives never get a K. For
            // example, 12345 gives 12.345, which is truncated to "12.34K".
            if (value >= targetK && value < targetM) {
                value = Math.Floor(value);
                str = NumToFixed(value / targetK, deciamalNum) + "K";
            }

            return str;
        }

        #endregion

        #region sprite 拼接

        /// <summary>数字字符串 → "<sprite name="X">" 逐字符拼接。</summary>
        public static string GetNumToSpriteStr(string str) => GetNumToColorSpriteStr(str, null);

        /// <summary>数字字符串 → "<sprite name="X" color=#HEX>" 逐字符拼接。</summary>
        public static string GetNumToColorSpriteStr(string str, string hexColor) {
            if (string.IsNullOrEmpty(str)) {
                return "";
            }

            var sb = new System.Text.StringBuilder();
            // Every character, including commas, dots, '-' and suffix letters, becomes its own
            // sprite tag named after that character, so "1,2" yields three tags.
            for (int i = 1; i <= str.Length; i++) {
                sb.Append("<sprite name=\"").Append(str[i - 1]).Append('"');
                if (!string.IsNullOrEmpty(hexColor)) {
                    sb.Append(" color=#").Append(hexColor);
                }

                sb.Append('>');
            }

            return sb.ToString();
        }

        /// <summary>数字+K/M/B → 可用于 TMP 的 sprite 字符串。</summary>
        public static string NumToSpriteStrWithKMB(double num, int deciamalNum = 2) =>
            GetNumToSpriteStr(Number2stringWithDecimalAndKilo(num, deciamalNum));

        /// <summary>逗号分隔 + 金币 sprite（TMP 富文本）。</summary>
        public static string Num2Comma_SpriteStr_Gold(long num) =>
            GetNumToSpriteStr(GetCommaString(num)) + GoldSpriteTag;

        /// <summary>
        ///     展示数值 + 金币图标（逆序排版可选）。
        ///     注：返回值中包含 TMP sprite 标签和逆序排版代码。
        /// </summary>
        public static string Num2Comma_SpriteStr_DisplayGold(long num, bool reverse, long goldScale) {
            string numStr = GetCommaString(GetDisplayJQ(num, goldScale));
            // Reverse mode flips the character order of the comma string and puts the gold tag
            // first. So 1234 at scale 1 becomes the tag followed by sprites for "432,1".
            if (reverse) {
                char[] reversedChars = numStr.ToCharArray();
                Array.Reverse(reversedChars);
                return GoldSpriteTag + GetNumToSpriteStr(new string(reversedChars));
            }

            return GetNumToSpriteStr(numStr) + GoldSpriteTag;
        }

        #endregion
    }
}
