using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Numbers;
using Clone.Core.Olympus;

namespace Clone.Core.Billionaire;

/// <summary>
/// The pure rules of the tail bars: bet stepping, the bet ladder, the display-only
/// 4×5 board, the result-state flags, the M1 progress bar, digit fitting and the
/// speed levels.
/// </summary>
public static class BillionaireBars
{
    /// <summary>1 gold = 100 display units.</summary>
    public const long TempCafeGoldScale = 100;

    /// <summary>Highest speed level allowed without a vip cap.</summary>
    public const int TempVipMaxSpeedLevel = 2;

    /// <summary>Long-press repeat interval, seconds.</summary>
    public const double LongPressSeconds = 0.7;
    /// <summary>Delay before a long press starts, seconds.</summary>
    public const double LongPressStartSeconds = 0.2;

    /// <summary>
    /// Gold displayed by every tail bar: raw gold * TempCafeGoldScale; overflow throws.
    /// </summary>
    public static long DisplayGold(long raw) => checked(raw * TempCafeGoldScale);

    /// <summary>changeType -1 = reduce, 1 = add, 0 = bet MAX.
    /// Out-of-range steps WRAP (min-1 → max, max+1 → min). Guard: max below min
    /// throws.</summary>
    public static int ChangeBet(int changeType, int betIndex, int minIndex, int maxIndex)
    {
        // An empty range (max below min) throws, even for the MAX change type.
        if (maxIndex < minIndex) throw new ArgumentException("max bet index below the min");
        if (changeType == 0) return maxIndex;
        // Example with min 0 and max 4: index 0 reduced gives 4, and index 4 added gives 0. A step
        // beyond ±1 also lands on the opposite end instead of stepping further.
        int newIndex = betIndex + changeType;
        if (newIndex < minIndex) newIndex = maxIndex;
        else if (newIndex > maxIndex) newIndex = minIndex;
        return newIndex;
    }

    /// <summary>The MAX-BET button gate.</summary>
    public static bool IsMaxBet(int betIndex, int maxIndex) => betIndex == maxIndex;

    /// <summary>
    /// The ladder rung whose unit bet equals unitBet, stopping at the first
    /// <=0 rung; -1 when absent.
    /// </summary>
    public static int BetIndexOf(long[] betScopes, long unitBet)
    {
        if (betScopes == null) return -1;
        for (int i = 0; i < betScopes.Length; i++)
        {
            // Rungs after the first non-positive one are never searched. With duplicate rungs, the
            // first match wins.
            if (betScopes[i] <= 0) break;
            if (betScopes[i] == unitBet) return i;
        }
        return -1;
    }

    /// <summary>
    /// The positive prefix of the bet scopes, stopping at the first <=0 rung.
    /// </summary>
    public static long[] Ladder(long[] betScopes)
    {
        var ladder = new List<long>();
        if (betScopes != null)
        {
            foreach (long rung in betScopes)
            {
                // [100, 200, 0, 300] gives [100, 200]. A null or empty input gives an empty array.
                if (rung <= 0) break;
                ladder.Add(rung);
            }
        }
        return ladder.ToArray();
    }

    /// <summary>
    /// The starting board: the base result's first 20 cells while the spin has not
    /// ended and the result holds at least 20 cells, the fixed normal table otherwise.
    /// </summary>
    public static int[] EnterBoard(bool spinEnded, int[] baseResult)
    {
        // A base result shorter than 20 cells falls back to the fixed table. Any cells past the
        // 20th are dropped.
        if (!spinEnded && baseResult != null && baseResult.Length >= BoardCells)
        {
            var board = new int[BoardCells];
            // Copied so that later edits to the board never touch the caller's result array.
            Array.Copy(baseResult, board, board.Length);
            return board;
        }
        // A clone, so callers cannot change the shared default table.
        return (int[])DefaultNormalTable.Clone();
    }

    /// <summary>Number of cells on the board.</summary>
    public const int BoardCells = 20;

    /// <summary>Reel/row geometry — the 4x5 grid.</summary>
    public const int Rows = 4;
    /// <summary>
    /// Rows × Cols = 4 × 5 = 20, which matches BoardCells.
    /// </summary>
    public const int Cols = 5;

    /// <summary>Result-state flags — the bars gray their images only when the state
    /// is strictly positive.</summary>
    public const int StateSpin = 1;
    public const int StateAuto = 2;
    public const int StateFree = 4;

    /// <summary>Fade time, seconds.</summary>
    public const double M1FadeSeconds = 0.2;
    /// <summary>The per-gold roll duration, seconds.</summary>
    public const double GoldRollDuration = 0.3;
    /// <summary>Progress handle limits.</summary>
    public const double M1MinY = -3.3;
    public const double M1MaxY = -0.73;

    /// <summary>
    /// Board cell lookup: the board lists the 4 rows per reel, left to right.
    /// 0-based array in, [column, row] out.
    /// </summary>
    public static int CellAt(int[] board, int column, int row) => board[column * Rows + row];

    /// <summary>
    /// Slots sit at ((i + 0.5) / n - 0.5) along the axis.
    /// </summary>
    public static double CellY(int row, int size) => (row + 0.5) / size - 0.5;

    /// <summary>
    /// Fits a value into maxDigits digits using the "", K, M, B units: the longest
    /// fitting form wins, on a tie the larger unit. Below 1 shows "0"; when nothing
    /// fits the value is shown in B.
    /// </summary>
    public static string DigitLimitText(double value, int maxDigits, bool needComma)
    {
        // Also covers zero and negative values.
        if (value < 1) return "0";
        string[] suffixes = { "", "K", "M", "B" };
        double[] divisors = { 1, 1000, 1e6, 1e9 };
        string best = "";
        int bestLength = -1;
        int bestUnit = -1;
        for (int unit = 0; unit < suffixes.Length; unit++)
        {
            // Example: 1,234,567 with 4 digits gives "1234K", since the full value has 7 digits
            // and M gives only "1". With 3 digits the result is "1M".
            double scaled = Math.Floor(value / divisors[unit]);
            if (scaled < 1) continue;
            string digits = scaled.ToString("F0", CultureInfo.InvariantCulture);
            int length = digits.Length;
            // Length is the plain digit count. Commas added later do not count toward maxDigits.
            if (length > maxDigits) continue;
            if (length > bestLength || (length == bestLength && unit > bestUnit))
            {
                best = (needComma ? NumberUtil.GetCommaString((long)scaled) : digits) + suffixes[unit];
                bestLength = length;
                bestUnit = unit;
            }
        }
        if (best == "")
        {
            // This fallback ignores maxDigits. It can exceed the limit, and below one billion it
            // shows "0B".
            double billions = Math.Floor(value / 1e9);
            best = (needComma ? NumberUtil.GetCommaString((long)billions) : billions.ToString("F0", CultureInfo.InvariantCulture)) + "B";
        }
        return best;
    }

    // ---- Result-state flags ----------------------------------------------------------

    public static int StateReset() => 0;
    public static int StateInSpin(int s) => s | StateSpin;
    public static int StateSpinEnd(int s) => s & ~StateSpin;
    public static int StateSetAuto(int s, int autoTime) => autoTime != 0 ? s | StateAuto : s & ~StateAuto;
    public static int StateInFree(int s) => s | StateFree;
    public static int StateOutFree(int s) => s & ~StateFree;
    /// <summary>
    /// Any set flag grays the images. Only the reset state 0 leaves them ungrayed.
    /// </summary>
    public static bool GrayImagesOn(int s) => s > 0;

    // ---- M1 progress bar -------------------------------------------------------------

    /// <summary>
    /// Idle 1 up to and including 40, idle 2 above 40 and below 75, idle 3 from 75.
    /// </summary>
    public static int M1IdleState(double progress)
    {
        // 40 gives 1, 40.5 gives 2, 75 gives 3.
        if (progress <= 40) return 1;
        if (progress < 75) return 2;
        return 3;
    }

    /// <summary>
    /// The handle Y from the progress percentage (0 → -3.3, 100 → -0.73).
    /// </summary>
    public static double M1ProgressY(double progress) => M1MinY + progress / 100.0 * (M1MaxY - M1MinY);

    /// <summary>
    /// The preferences key of the saved progress, per bet index or shared.
    /// </summary>
    public static string M1CacheKey(bool m1NumByBet, int betIndex1, long userId) => !m1NumByBet
        ? "Billionaire_M1_Progress_Shared_" + userId
        : "Billionaire_M1_Progress_" + betIndex1 + "_" + userId;

    // ---- Speed levels ----------------------------------------------------------------

    /// <summary>
    /// Next speed level (wrapping past 7 to 0), validated against the level cap.
    /// `vipToast` is set when validation changed the level.
    /// </summary>
    public static int PressSpeed(int current, out bool vipToast)
    {
        // Level 7 steps to 0. Each press moves up by exactly one level before validation.
        int target = current + 1 > 7 ? 0 : current + 1;
        int level = ZeusSpeedLevels.Validate(target, 2);
        // True whenever validation returned a level other than the requested one.
        vipToast = level != target;
        return level;
    }

    /// <summary>
    /// Raise the speed to the given level, but only while current < level.
    /// </summary>
    public static int SpeedUpSpin(int current, int level, out bool vipToast)
    {
        vipToast = false;
        // Never lowers the speed, and leaves the toast flag false when nothing changes.
        if (current >= level) return current;
        int validated = ZeusSpeedLevels.Validate(level, 2);
        vipToast = validated != level;
        return validated;
    }

    /// <summary>The fixed normal board.</summary>
    public static readonly int[] DefaultNormalTable = { 3, 3, 3, 3, 4, 4, 0, 4, 2, 2, 2, 2, 5, 0, 5, 5, 6, 6, 6, 6 };
}
