using System;
using Clone.Core.App.Wallet;

namespace Clone.Core.Billionaire;

/// <summary>
/// The bet ladder: the server-sent bet scopes minus their <=0 tail, the
/// min/max bet index range and the index cursor that BET- / BET+ / BET-MAX move.
/// Bet and balance are also offered as display values (DisplayGold).
/// </summary>
public sealed class BillionaireBetState
{
    private int mMin, mMax, mIndex;
    /// <summary>
    /// An empty array, never null, so the length checks below hold even before base info arrives.
    /// </summary>
    private long[] mLadder = new long[0];

    /// <summary>
    /// Source of the displayed balance. Null = no balance (0).
    /// </summary>
    private readonly IWalletView mWallet;

    /// <summary>
    /// With no wallet, the displayed balance is 0.
    /// </summary>
    public BillionaireBetState(IWalletView wallet = null) => mWallet = wallet;

    /// <summary>
    /// The displayed balance, 0 without a wallet.
    /// </summary>
    public long DisplayBalance => mWallet == null ? 0 : BillionaireBars.DisplayGold(mWallet.Gold);

    /// <summary>Seeds the ladder from the server's base info;
    /// the initial cursor is the server's unit-bet index when it names a ladder
    /// rung, else the minimum.</summary>
    public void OnBaseInfo(Net.Messages.BillionaireBaseInfoNoticeDef msg) {
        if (msg is null) throw new ArgumentNullException(nameof(msg));
        var baseInfo = msg.baseInfo;
        // The cursor below is an index into this trimmed ladder, not into the raw server scopes.
        mLadder = BillionaireBars.Ladder(baseInfo.iBetScopes);
        // The server's range is stored unchecked. Steps that go past the ladder's end show a bet
        // of 0, and a max below the min makes every bet change throw.
        mMin = (int)baseInfo.iMinBetIndex;
        mMax = (int)baseInfo.iMaxBetIndex;
        int at = BillionaireBars.BetIndexOf(mLadder, baseInfo.iUnitBet);
        // A unit bet that matches no rung falls back to the minimum index.
        mIndex = at < 0 ? mMin : at;
    }

    public bool HasLadder => mLadder.Length != 0;
    public int Index => mIndex;
    public int MaxIndex => mMax;
    public int MinIndex => mMin;
    /// <summary>
    /// Returns a copy, so callers cannot change the ladder.
    /// </summary>
    public long[] Ladder => (long[])mLadder.Clone();

    /// <summary>The displayed bet.</summary>
    public long DisplayBet => BillionaireBars.DisplayGold(CurrentBet);

    /// <summary>
    /// The unit bet at the current index; 0 (never index-throw) on an empty ladder.
    /// </summary>
    public long CurrentBet => (mIndex >= 0 && mIndex < mLadder.Length) ? mLadder[mIndex] : 0;

    /// <summary>The MAX-BET button gate.</summary>
    public bool IsMax => BillionaireBars.IsMaxBet(mIndex, mMax);

    /// <summary>BET-: index step -1, wrapping min-1 → max. Returns the bet.</summary>
    public long Reduce() {
        mIndex = BillionaireBars.ChangeBet(-1, mIndex, mMin, mMax);
        return CurrentBet;
    }

    /// <summary>BET+: index step +1, wrapping max+1 → min. Returns the bet.</summary>
    public long Add() {
        mIndex = BillionaireBars.ChangeBet(1, mIndex, mMin, mMax);
        return CurrentBet;
    }

    /// <summary>BET-MAX: lands on the top rung unconditionally.</summary>
    public long Max() {
        // Any current index, including one already at the max, moves to the max.
        mIndex = BillionaireBars.ChangeBet(0, mIndex, mMin, mMax);
        return CurrentBet;
    }
}
