/*
 * Converts bet fractions into money units with half-up rounding, using checked arithmetic so that
 * overflow throws instead of wrapping.
 */
using System;

namespace Clone.Core.Billionaire
{
    public static class BillionaireMoney
    {
        /// <summary>按钱的最小单位四舍五入。分母必须是正偶数。</summary>
        public static long HalfUp(long numerator, long denominator)
        {
            if (denominator <= 0 || (denominator & 1) != 0)
            {
                throw new ArgumentOutOfRangeException("denominator");
            }
            if (numerator < 0) throw new ArgumentOutOfRangeException("numerator", "a prize is never negative");
            // Adding half the denominator before dividing rounds halves up. 250 centi-bets on bet
            // 3 give 750, and (750 + 50) / 100 = 8.
            return checked(numerator + denominator / 2) / denominator;
        }

        public static long OfCentiBets(long centiBets, long bet)
        {
            return HalfUp(checked(centiBets * bet), 100);
        }

        public static long OfTenthBets(long tenthBets, long bet)
        {
            return HalfUp(checked(tenthBets * bet), 10);
        }
    }
}
