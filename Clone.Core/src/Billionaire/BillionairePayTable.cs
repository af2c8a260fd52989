/*
 * Prices the main game. Line-symbol groups pay by count band in hundredths of the bet, and
 * scatters pay whole multiples of the bet. LineCentiBets picks the highest band the count reaches,
 * GroupWin converts that to money with BillionaireMoney's half-up rounding, and ScatterWin
 * multiplies the bet directly.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    public static class BillionairePayTable
    {
        public const int ScatterTimes3 = 2;
        public const int TempScatterTimes4 = 5;
        public const int TempScatterTimes5 = 10;

        public static IReadOnlyList<int> Bands { get { return BandStart; } }
        public static int MinLineCount { get { return BandStart[0]; } }

        public static bool IsLineSymbol(int id)
        {
            return id >= BillionaireIds.FirstLineSymbol && id <= BillionaireIds.LastLineSymbol;
        }

        /// <summary>这个数量的这个图标整组一笔给多少厘数；没有线路奖的数量返回 0。</summary>
        public static int LineCentiBets(int symbol, int count)
        {
            if (!IsLineSymbol(symbol))
            {
                throw new ArgumentOutOfRangeException("symbol");
            }
            int value = 0;
            // Bands are ascending, so the last band reached sets the value. Symbol 2 with 11 cells
            // passes 8 and 10, giving 200 centi-bets, which is twice the bet. Counts below 8 leave
            // the value at 0.
            for (int band = 0; band < BandStart.Length; band++)
            {
                if (count >= BandStart[band])
                {
                    value = LineCenti[symbol][band];
                }
            }
            return value;
        }

        public static long GroupWin(int symbol, int count, long bet)
        {
            return BillionaireMoney.OfCentiBets(LineCentiBets(symbol, count), bet);
        }

        public static int ScatterBets(int count)
        {
            if (count < 3) return 0;
            if (count == 3) return ScatterTimes3;
            // Five or more scatters all pay TempScatterTimes5.
            return count == 4 ? TempScatterTimes4 : TempScatterTimes5;
        }

        public static long ScatterWin(int count, long bet)
        {
            return checked(ScatterBets(count) * bet);
        }

        private static readonly int[] BandStart = { 8, 10, 12, 14 };

        /// <summary>
        /// Rows are indexed directly by symbol id, so rows 0 and 1 are null and ids 2 to 10 have
        /// one entry per band.
        /// </summary>
        private static readonly int[][] LineCenti =
        {
            null,
            null,
            new[] { 100, 200, 400, 800 },
            new[] { 50, 100, 200, 400 },
            new[] { 40, 80, 150, 300 },
            new[] { 25, 50, 100, 250 },
            new[] { 25, 50, 100, 250 },
            new[] { 12, 25, 50, 100 },
            new[] { 12, 25, 50, 100 },
            new[] { 12, 25, 50, 100 },
            new[] { 12, 25, 50, 100 },
        };
    }
}
