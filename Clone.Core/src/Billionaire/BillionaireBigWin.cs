/*
 * Grades a spin's win against the bet. Tier scans the multiplier grades from the highest down and
 * returns the 1-based index of the highest grade reached. ShowsBigWinVideo tests spin plus scatter
 * win against the lowest grade. IsTested is true once respin time left is zero or less.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    public static class BillionaireBigWin
    {
        public static IReadOnlyList<int> TempBigWinGrades { get { return DefaultGrades; } }

        private static readonly int[] DefaultGrades = { 10, 20, 40, 60 };

        public static int Tier(long spinWin, long bet, IReadOnlyList<int> grades)
        {
            if (bet <= 0) return 0;
            // Scanning from the top returns the highest grade reached. With the default grades, a
            // win of 45 on bet 1 misses 60 but passes 40, giving tier 3; a non-positive bet always
            // gives 0.
            for (int i = grades.Count - 1; i >= 0; i--)
                if (spinWin >= grades[i] * bet) return i + 1;
            return 0;
        }

        public static int Tier(long spinWin, long bet)
        {
            return Tier(spinWin, bet, DefaultGrades);
        }

        public static bool IsTested(int respinTimeLeft)
        {
            return respinTimeLeft <= 0;
        }

        /// <summary>判的是 spinWin + scatterWin 之和。</summary>
        public static bool ShowsBigWinVideo(long spinWin, long scatterWin, long bet, IReadOnlyList<int> grades)
        {
            if (grades.Count == 0) throw new ArgumentException("no grades", "grades");
            return spinWin + scatterWin >= grades[0] * bet;
        }
    }
}
