/*
 * Tracks the rung the player has chosen on a ZeusBetConfig ladder, along with the unit bet and
 * per-reel bet read from it. The constructor starts on the first in-range rung that matches the
 * config's unit bet and bet number. Change moves the rung, wrapping at either end of the usable
 * range, and then reloads the unit bet and bet number. RealMaxBetIndex bounds the movement to
 * rungs whose values are both positive.
 */
using System;

namespace Clone.Core.Olympus;

/// <summary>
/// The bet the player has currently chosen on a ladder.
/// </summary>
public sealed class ZeusBetState
{
    public ZeusBetConfig Config { get; }

    public int BetIndex { get; private set; }

    public long UnitBet { get; private set; }

    public int BetNum { get; private set; }

    public int LineNum { get; }

    public ZeusBetState(ZeusBetConfig config)
    {
        Config = config ?? throw new ArgumentNullException(nameof(config));
        LineNum = config.LineNum;
        UnitBet = config.UnitBet;
        BetNum = config.BetNum;
        // If no rung matches, the index stays 0 and the config's own unit bet and bet number
        // remain.
        BetIndex = 0;
        for (var i = config.MinBetIndex; i <= config.MaxBetIndex; i++)
        {
            if (config.BetScopes[i] == config.UnitBet && config.BetPerReel[i] == config.BetNum)
            {
                BetIndex = i;
                UnitBet = config.BetScopes[i];
                BetNum = config.BetPerReel[i];
                return;
            }
        }
    }

    /// <summary>
    /// The product is computed as a long. For example 50 lines × 100 × 2 = 10000.
    /// </summary>
    public long TotalBet => LineNum * UnitBet * BetNum;

    /// <summary>The highest rung whose unit bet and per-reel bet are both set.</summary>
    public int RealMaxBetIndex
    {
        get
        {
            var index = Config.MinBetIndex;
            // The last rung with both values positive wins; if there is none, the minimum is
            // returned.
            for (var i = Config.MinBetIndex; i <= Config.MaxBetIndex; i++)
            {
                if (Config.BetScopes[i] > 0 && Config.BetPerReel[i] > 0) index = i;
            }
            return index;
        }
    }

    public bool IsMaxBetShown => BetIndex == Config.MaxBetIndex;

    /// <summary>
    /// True whenever the current rung is not the highest usable one.
    /// </summary>
    public bool MaxBetNeedsConfirm => BetIndex != RealMaxBetIndex;

    public void Change(ZeusBetChange change)
    {
        if (change == ZeusBetChange.Reduce)
        {
            BetIndex--;
            if (BetIndex < Config.MinBetIndex)
            {
                // Stepping below the minimum wraps to the highest usable rung, using the same scan
                // as RealMaxBetIndex.
                BetIndex = Config.MinBetIndex;
                for (var i = Config.MinBetIndex; i <= Config.MaxBetIndex; i++)
                {
                    if (Config.BetScopes[i] > 0 && Config.BetPerReel[i] > 0) BetIndex = i;
                }
            }
        }
        else if (change == ZeusBetChange.Max)
        {
            BetIndex = RealMaxBetIndex;
        }
        else if (change == ZeusBetChange.Add)
        {
            BetIndex++;
            // Stepping past the highest usable rung wraps back to the minimum.
            if (BetIndex > RealMaxBetIndex) BetIndex = Config.MinBetIndex;
        }
        // Both values are reloaded from the config for every change, including one that moved
        // nothing.
        BetNum = Config.BetPerReel[BetIndex];
        UnitBet = Config.BetScopes[BetIndex];
    }

    public bool CanAfford(long balance) => balance >= TotalBet;

    public double DisplayTotalBet(double goldScale = 1d) => TotalBet * goldScale;

    public int StartRequestBetIndexField => BetIndex;

    /// <summary>
    /// The start request carries the unit bet, not the total bet.
    /// </summary>
    public long StartRequestBetJqField => UnitBet;
}
