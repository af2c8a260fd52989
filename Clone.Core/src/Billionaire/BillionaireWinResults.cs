/*
 * Carries the result of a main-game evaluation. BillionaireWinGroup is one paying symbol group.
 * BillionaireMainResult holds the groups, the scatter result, the per-slot match wins and the
 * position flags. SpinWin is fixed at construction as the line total times the wild multiplier,
 * and TotalPay adds the scatter win; BillionaireFreeGame.Spin adds that TotalPay to its running
 * TotalWin.
 */
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    public sealed class BillionaireWinGroup
    {
        public int Symbol { get; private set; }
        public int Count { get; private set; }
        public long Win { get; private set; }
        public int Flag { get; private set; }

        internal BillionaireWinGroup(int symbol, int count, long win, int flag)
        {
            Symbol = symbol;
            Count = count;
            Win = win;
            Flag = flag;
        }
    }

    public sealed class BillionaireMainResult
    {
        public IReadOnlyList<BillionaireWinGroup> Groups { get; private set; }
        public int ScatterCount { get; private set; }
        public long ScatterWin { get; private set; }
        public int WildMultiplier { get; private set; }
        public IReadOnlyList<long> MatchWin { get; private set; }
        public IReadOnlyList<int> PosFlags { get; private set; }
        public long LineTotal { get; private set; }
        public long SpinWin { get; private set; }

        public long TotalPay { get { return SpinWin + ScatterWin; } }

        internal BillionaireMainResult(IReadOnlyList<BillionaireWinGroup> groups, int scatterCount, long scatterWin, int multiplier, long[] matchWin, int[] posFlags, long lineTotal)
        {
            Groups = groups;
            ScatterCount = scatterCount;
            ScatterWin = scatterWin;
            WildMultiplier = multiplier;
            MatchWin = matchWin;
            PosFlags = posFlags;
            LineTotal = lineTotal;
            // A line total of 30 with multiplier 3 gives a SpinWin of 90; with a scatter win of
            // 20, TotalPay is 110.
            SpinWin = lineTotal * multiplier;
        }
    }
}
