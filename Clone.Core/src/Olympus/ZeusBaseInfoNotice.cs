/*
 * Holds an immutable snapshot of one spin's session state. It rejects a null base info or board
 * and copies the prize notes into a read-only list. Continue derives what the session waits on
 * from the free-round count and the spin win. The static helpers build a blank starting notice and
 * copy a SlotBaseInfo with its session fields swapped.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;

namespace Clone.Core.Olympus;

/// <summary>
/// A spin's session state: the base info, the board and the round and spin results.
/// </summary>
public sealed class ZeusBaseInfoNotice
{
    public SlotBaseInfo BaseInfo { get; }

    public ZeusBoard Board { get; }

    public int RoundNum { get; }

    public long RoundWin { get; }

    public int RoundMultiple { get; }

    public long SpinWin { get; }

    public int SpinMultiple { get; }

    public int FreeGameMultiple { get; }

    public IReadOnlyList<ZeusPrizeNote> PrizeNotes { get; }

    /// <summary>
    /// Read through from the base info rather than stored.
    /// </summary>
    public int EpicWinGrade => BaseInfo.EpicWinGrade;

    public ZeusBaseInfoNotice(SlotBaseInfo baseInfo, ZeusBoard board, int roundNum, long roundWin, int roundMultiple,
        long spinWin, int spinMultiple, int freeGameMultiple, IEnumerable<ZeusPrizeNote> prizeNotes)
    {
        BaseInfo = baseInfo ?? throw new ArgumentNullException(nameof(baseInfo));
        Board = board ?? throw new ArgumentNullException(nameof(board));
        RoundNum = roundNum;
        RoundWin = roundWin;
        RoundMultiple = roundMultiple;
        SpinWin = spinWin;
        SpinMultiple = spinMultiple;
        FreeGameMultiple = freeGameMultiple;
        // A null sequence becomes an empty list. The notes are copied, so later changes to the
        // caller's collection do not show here.
        PrizeNotes = new List<ZeusPrizeNote>(prizeNotes ?? new ZeusPrizeNote[0]).AsReadOnly();
    }

    /// <summary>What the session is waiting on after this spin.</summary>
    public ZeusContinueKind Continue
    {
        get
        {
            // Any remaining free rounds mean free-game mode, and then the win decides whether a
            // tumble is pending. For example, FreeTotalRound 3 with SpinWin 0 gives
            // FreeGameBetweenSpins.
            if (BaseInfo.FreeTotalRound > 0)
            {
                return SpinWin <= 0 ? ZeusContinueKind.FreeGameBetweenSpins : ZeusContinueKind.FreeGameTumblePending;
            }
            return SpinWin <= 0 ? ZeusContinueKind.None : ZeusContinueKind.MainGameTumblePending;
        }
    }

    /// <summary>A board with every cell not yet filled.</summary>
    public static ZeusBoard EmptyBoard()
    {
        var symbols = new int[ZeusBoard.Cells];
        // -1 marks a cell not yet filled.
        for (var i = 0; i < symbols.Length; i++) symbols[i] = -1;
        return new ZeusBoard(symbols);
    }

    /// <summary>
    /// All counters are zero, there are no prize notes, and every cell of the board is unfilled.
    /// </summary>
    public static ZeusBaseInfoNotice Fresh(SlotBaseInfo baseInfo) =>
        new ZeusBaseInfoNotice(baseInfo, EmptyBoard(), 0, 0, 0, 0, 0, 0, null);

    /// <summary>A copy of the base info with the session fields replaced.</summary>
    public static SlotBaseInfo WithSession(SlotBaseInfo b, int gameType, int freeTotalRound, long freeTotalWin, int freeTimes)
    {
        if (b == null) throw new ArgumentNullException(nameof(b));
        // Only gameType and the three free-game fields change; every other argument is carried
        // over in constructor order.
        return new SlotBaseInfo(b.BigWinGrade, gameType, b.UnitBet, b.BetNum, b.LineNum, freeTotalRound, freeTotalWin,
            freeTimes, b.AutoSpinTimes, b.BetPerReel, b.BetScopes, b.MaxBetIndex, b.MinBetIndex, b.EpicWinGrade);
    }
}
