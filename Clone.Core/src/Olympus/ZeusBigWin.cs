using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus;

public static class ZeusBigWin
{
    /// <summary>The three big-win grades followed by the epic grade.</summary>
    public static int[] GradesFromBaseInfo(int[] bigWinGrade3, int epicWinGrade)
    {
        var grades = new List<int>();
        if (bigWinGrade3 != null) grades.AddRange(bigWinGrade3);
        grades.Add(epicWinGrade);
        return grades.ToArray();
    }

    public static ZeusBigWinTier Classify(double amount, long totalBet, IReadOnlyList<int> grades)
    {
        var index = GradeIndex(amount, totalBet, grades);
        if (index < 0) return ZeusBigWinTier.None;
        // Index 3 and any later grade read as Epic; 0-2 map to Big, Super, Mega by enum order.
        if (index > 3) return ZeusBigWinTier.Epic;
        return (ZeusBigWinTier)index;
    }

    /// <summary>
    /// The highest configured rung whose multiple the amount has reached, 0-based, or -1 when none has.
    /// </summary>
    /// <remarks>
    /// A grade of zero or below is a tier that does not exist and is skipped. A total bet of zero
    /// has no well-defined multiple, so it reads as no win at all rather than dividing by it.
    /// </remarks>
    public static int GradeIndex(double amount, long totalBet, IReadOnlyList<int> grades)
    {
        if (grades == null) throw new ArgumentNullException(nameof(grades));
        if (totalBet <= 0) return -1;

        var multiple = amount / totalBet;
        // Searched from the top, so the highest grade reached wins: grades 10, 20, 40, 60 and a
        // 25x win give index 1.
        for (var i = grades.Count - 1; i >= 0; i--)
        {
            if (grades[i] > 0 && multiple >= grades[i]) return i;
        }
        return -1;
    }

    /// <summary>
    /// The amount the tier is weighed against, as distinct from the per-symbol win.
    /// </summary>
    public static long AmountTested(int gameType, long spinWin, int spinMultiple, int freeGameMultiple)
    {
        if (gameType == 0)
            return spinMultiple <= 0 ? spinWin : spinWin * spinMultiple;
        if (gameType == 1)
            return spinMultiple <= 0 || freeGameMultiple <= 0 ? spinWin : spinWin * freeGameMultiple;
        return spinWin;
    }

    /// <summary>The spine the tier plays; empty for none.</summary>
    public static string SpineName(ZeusBigWinTier tier) => tier switch
    {
        ZeusBigWinTier.Big => "bigwin",
        ZeusBigWinTier.Super => "superwin",
        ZeusBigWinTier.Mega => "megawin",
        ZeusBigWinTier.Epic => "epicwin",
        _ => "",
    };
}
