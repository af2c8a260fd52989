/*
 * Describes the bet ladder: parallel unit-bet and per-reel arrays, a usable index range, and the
 * line, auto-spin and big-win settings. The constructor validates the range and copies the arrays.
 * Instances come from a server base info, a one-rung replay ladder derived from a recorded bet, or
 * a fixed thirty-rung ladder. ZeusBetState reads these fields to pick and move the current rung.
 */
using System;
using Clone.Core.App.Backend;

namespace Clone.Core.Olympus;

/// <summary>
/// The bet ladder a session offers, with the big-win grades that go with it.
/// </summary>
public sealed class ZeusBetConfig
{
    public long[] BetScopes { get; }

    public int[] BetPerReel { get; }

    public int MinBetIndex { get; }

    public int MaxBetIndex { get; }

    public int LineNum { get; }

    public long UnitBet { get; }

    public int BetNum { get; }

    public int[] AutoSpinTimes { get; }

    public int[] BigWinGrades { get; }

    public ZeusBetConfig(long[] betScopes, int[] betPerReel, int minBetIndex, int maxBetIndex, int lineNum, long unitBet,
        int betNum, int[] autoSpinTimes, int[] bigWinGrade3, int epicWinGrade)
    {
        if (betScopes == null || betPerReel == null) throw new ArgumentNullException(nameof(betScopes));
        // Every index from min to max is then valid in both arrays, which ZeusBetState relies on
        // when it indexes them.
        if (minBetIndex < 0 || maxBetIndex < minBetIndex || maxBetIndex >= betScopes.Length || maxBetIndex >= betPerReel.Length)
            throw new ArgumentException("bet index range outside the ladder");

        // The arrays are cloned, so the caller cannot alter the ladder afterwards.
        BetScopes = (long[])betScopes.Clone();
        BetPerReel = (int[])betPerReel.Clone();
        MinBetIndex = minBetIndex;
        MaxBetIndex = maxBetIndex;
        LineNum = lineNum;
        UnitBet = unitBet;
        BetNum = betNum;
        AutoSpinTimes = autoSpinTimes == null ? new int[0] : (int[])autoSpinTimes.Clone();
        // The grades are the three big-win grades followed by the epic grade.
        BigWinGrades = ZeusBigWin.GradesFromBaseInfo(bigWinGrade3, epicWinGrade);
    }

    public static ZeusBetConfig FromBaseInfo(SlotBaseInfo info)
    {
        if (info == null) throw new ArgumentNullException(nameof(info));
        return new ZeusBetConfig(info.BetScopes, info.BetPerReel, info.MinBetIndex, info.MaxBetIndex, info.LineNum,
            info.UnitBet, info.BetNum, info.AutoSpinTimes, info.BigWinGrade, info.EpicWinGrade);
    }

    /// <summary>A one-rung ladder built from a recorded bet, for replays.</summary>
    public static ZeusBetConfig ClientReplayDefaults(long recordBetJq, int[] bigWinGrade3, int epicWinGrade)
    {
        // The unit bet is the recorded total over 10 per reel and 50 lines, rounded half up. 5000
        // gives 10, 5030 gives 10.06 and so 10, and 5250 gives 10.5 and so 11.
        var unitBet = ReplayUnitBet(recordBetJq);
        // A single rung at index 0 with 10 per reel and 50 lines, so the total bet is 500 times
        // the unit bet, close to the recorded bet.
        return new ZeusBetConfig(new[] { unitBet }, new[] { 10 }, 0, 0, 50, unitBet, 10,
            new[] { 10, 100, 500, -1, -1 }, bigWinGrade3, epicWinGrade);
    }

    /// <summary>The unit bet a recorded total bet implies at 10 per reel and 50 lines, rounded.</summary>
    public static long ReplayUnitBet(long recordBetJq) =>
        (long)Math.Floor(recordBetJq / 10d / 50d + 0.5);

    /// <summary>
    /// Builds thirty rungs, indexes 0 to 29. The unit bet 100 with bet number 2 matches rung 7, so
    /// ZeusBetState starts there.
    /// </summary>
    public static ZeusBetConfig TempMockLadder()
    {
        var scopes = new long[]
        {
            1, 5, 10, 20, 30, 50, 80, 100, 200, 300, 500, 800, 1000, 2000, 3000, 5000, 8000, 10000, 20000, 30000,
            50000, 80000, 100000, 200000, 300000, 400000, 500000, 600000, 800000, 1000000,
        };
        var perReel = new int[scopes.Length];
        for (var i = 0; i < perReel.Length; i++) perReel[i] = 2;
        return new ZeusBetConfig(scopes, perReel, 0, 29, 50, 100, 2, new[] { 10, 100, 500, -1, -1 },
            new[] { 10, 20, 40 }, 60);
    }
}
