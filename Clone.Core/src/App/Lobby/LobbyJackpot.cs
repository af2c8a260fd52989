using System;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.Lobby
{
    // The jackpot pool as the store holds it, the roll target, and the whole-number display.
    public static class LobbyJackpot
    {
        /// <summary>
        /// 1e17 is far above long's 2^53 exact-double range, so numbers near it are not exact
        /// integers.
        /// </summary>
        public const double RollTarget = 1e17;

        // The store answers any of these shapes; a string that cannot parse reads as 0.
        public static double ToNumber(object raw)
        {
            switch (raw)
            {
                case null:
                    return 0;
                case double d:
                    // NaN and infinities read as 0 so later floors and casts to long stay defined.
                    return double.IsNaN(d) || double.IsInfinity(d) ? 0 : d;
                case float f:
                    return float.IsNaN(f) || float.IsInfinity(f) ? 0 : f;
                case long l:
                    return l;
                case int i:
                    return i;
                case short s:
                    return s;
                case byte y:
                    return y;
                case decimal m:
                    return (double)m;
                case string s:
                    // The invariant culture always makes '.' the decimal mark; " 12.5 " reads as
                    // 12.5 after the trim.
                    return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v)
                        && !double.IsNaN(v) && !double.IsInfinity(v) ? v : 0;
                default:
                    return 0;
            }
        }

        // Null reads as closed; a bool answers itself; any other value reads as open.
        public static bool IsHallBetJpOpen(object raw)
        {
            switch (raw)
            {
                case null:
                    return false;
                case bool b:
                    return b;
                default:
                    // Any non-bool value reads as open, including a number 0 or the string
                    // "false".
                    return true;
            }
        }

        // The comma groups as the coloured number-sprite string.
        public static string RollText(double num, string darkHex = null)
        {
            return NumberUtil.GetNumToColorSpriteStr(NumberUtil.GetCommaString(NumberUtil.SafeFloor(num)),
                darkHex);
        }

        // [0,1] floats → "rrggbbaa" lowercase hex.
        public static string GetHexStrByUnityColor(double r, double g, double b, double a)
        {
            return Channel(r) + Channel(g) + Channel(b) + Channel(a);
        }

        private static string Channel(double c)
        {
            // Rounds half up and clamps nothing: 1.0 gives 255 → "ff", and 0.5 gives 128 → "80".
            return ((long)Math.Floor(c * 255.0 + 0.5)).ToString("x2", CultureInfo.InvariantCulture);
        }

        // The store holds internal units; the display is on the platform's scaled scale.
        public static long Display(object raw, long goldScale)
        {
            double num = ToNumber(raw);
            // Casting an out-of-range double to long is undefined, so values past ±9.22e18
            // saturate first.
            return NumberUtil.GetDisplayJQ(num >= 9.223372036854776e18 ? long.MaxValue
                : num <= -9.223372036854776e18 ? long.MinValue : (long)Math.Floor(num),
                goldScale);
        }
    }
}
