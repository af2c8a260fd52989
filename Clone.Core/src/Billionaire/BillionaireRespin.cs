/*
 * Scores and advances the respin chain on a 5x5 board. A square collector of a given size at pos
 * collects the coin cells under it. Diamonds count anywhere, and box contents count in full; the
 * offset of each id above its block base is its value in tenths of a bet. Step takes an immutable
 * state and returns a BillionaireRespinStep, and the caller must pass its After to the next Step.
 * Crossing a diamond threshold adds respin time and grows the collector, but the bigger size is
 * only scored from the next step.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    public static class BillionaireRespin
    {
        public const int BoardSide = 5;
        public const int TempRespinStart = 5;
        public const int StartSize = 2;

        public static IReadOnlyList<int> DiamondThresholds { get { return Thresholds; } }
        public static IReadOnlyList<int> RespinAdditions { get { return Additions; } }
        private static readonly int[] Thresholds = { 5, 9, 12 };
        private static readonly int[] Additions = { 3, 2, 1 };

        /// <summary>收集器盖住的格子，0..24 = 行·5+列，从 pos 向右向下数 size 格，超出盘面的部分截掉。</summary>
        public static bool[] CollectorCells(int pos, int size)
        {
            // Cells are indexed row * 5 + column, and the square is clipped at the board edge. Pos
            // 18 (row 3, column 3) with size 3 covers only 18, 19, 23 and 24.
            bool[] cells = new bool[BoardSide * BoardSide];
            int row = pos / BoardSide;
            int column = pos % BoardSide;
            for (int r = row; r < Math.Min(row + size, BoardSide); r++)
            {
                for (int c = column; c < Math.Min(column + size, BoardSide); c++)
                {
                    cells[r * BoardSide + c] = true;
                }
            }
            return cells;
        }

        public static long Gain(IReadOnlyList<int> cells, int pos, int size, long bet)
        {
            bool[] collector = CollectorCells(pos, size);
            long centiTenths = 0;
            // Entries past the 25th are ignored, and a shorter list scores only the cells it has.
            int total = Math.Min(cells.Count, BoardSide * BoardSide);
            for (int i = 0; i < total; i++)
            {
                int id = CheckedCell(cells[i]);
                // Coins pay only under the collector, while diamonds pay wherever they sit. A coin
                // id 20015 under the collector adds 15 tenths, which is 1.5 bets.
                if (BillionaireIds.IsCoin(id) && collector[i])
                {
                    centiTenths = checked(centiTenths + (id - BillionaireIds.CoinBase));
                }
                else if (BillionaireIds.IsDiamond(id))
                {
                    centiTenths = checked(centiTenths + (id - BillionaireIds.DiamondBase));
                }
            }
            // The sum is in tenths of the bet. 15 tenths on bet 3 is 45, and (45 + 5) / 10 = 5.
            return BillionaireMoney.OfTenthBets(centiTenths, bet);
        }

        public static long BoxGain(IReadOnlyList<int> items, long bet)
        {
            long centiTenths = 0;
            // Box items have no board position, so coins and diamonds both count in full.
            foreach (int raw in items)
            {
                int id = CheckedCell(raw);
                if (BillionaireIds.IsCoin(id))
                {
                    centiTenths = checked(centiTenths + (id - BillionaireIds.CoinBase));
                }
                else if (BillionaireIds.IsDiamond(id))
                {
                    centiTenths = checked(centiTenths + (id - BillionaireIds.DiamondBase));
                }
            }
            return BillionaireMoney.OfTenthBets(centiTenths, bet);
        }

        private static int CheckedCell(int id)
        {
            // IsDiamond has no upper bound, so without this check such ids would be summed as
            // diamonds with large values; they throw instead.
            if (id >= BillionaireIds.TempCellIdLimit)
            {
                throw new ArgumentOutOfRangeException("id", id, "cell id outside the coded blocks (below " + BillionaireIds.TempCellIdLimit + ")");
            }
            return id;
        }

        /// <summary>
        /// Starts at BoardSide and adds one addition for each size step above 2, up to the three
        /// additions available. Final size 4 gives 5 + 3 + 2 = 10, and any size of 5 or more gives
        /// 11.
        /// </summary>
        public static int ChainLength(int finalSize)
        {
            int length = BoardSide;
            for (int i = 0; i < Math.Max(0, finalSize - 2) && i < Additions.Length; i++)
            {
                length += Additions[i];
            }
            return length;
        }

        public static BillionaireRespinState Start(int triggerTimeLeft, long triggerSpinWin)
        {
            // A chain starts with collector size 2, the value of StartSize, and no diamonds, and
            // carries the triggering spin win as its running total.
            return new BillionaireRespinState(triggerTimeLeft, 2, 0, triggerSpinWin);
        }

        public static BillionaireRespinStep Step(BillionaireRespinState state, IReadOnlyList<int> cells, int pos, IReadOnlyList<IReadOnlyList<int>> boxes, int diamondAdds, long bet)
        {
            if (state.IsOver)
            {
                throw new InvalidOperationException("the respin chain is over (iRespinTimeLeft = 0)");
            }
            // Gains are scored with the size this step started with. A size grown below is only
            // used on the board in the next Step.
            int shownSize = state.Size;
            int size = state.Size;
            int left = state.TimeLeft - 1;
            for (int i = 0; i < Thresholds.Length; i++)
            {
                // Each threshold fires once, on the step whose additions carry the total across
                // it. From 4 diamonds, adding 6 crosses 5 and 9, so time left gains 3 + 2 and the
                // size becomes at least 4.
                if (state.DiamondsAdded < Thresholds[i] && Thresholds[i] <= state.DiamondsAdded + diamondAdds)
                {
                    left += Additions[i];
                    size = Math.Max(size, 3 + i);
                }
            }
            long boardGain = Gain(cells, pos, shownSize, bet);
            long boxGain = 0;
            foreach (IReadOnlyList<int> box in boxes)
            {
                boxGain = checked(boxGain + BoxGain(box, bet));
            }
            // The checked context also covers the diamond and win sums in the arguments, so either
            // overflowing throws.
            BillionaireRespinState after = checked(new BillionaireRespinState(left, size, state.DiamondsAdded + diamondAdds, state.RunningWin + boardGain + boxGain));
            return new BillionaireRespinStep(shownSize, left, boardGain, boxGain, after);
        }
    }

    /// <summary>
    /// Snapshot of a chain between steps. Start and Step create it, and it is never changed after
    /// construction.
    /// </summary>
    public sealed class BillionaireRespinState
    {
        public int TimeLeft { get; private set; }

        public int Size { get; private set; }

        public int DiamondsAdded { get; private set; }

        public long RunningWin { get; private set; }

        public bool IsOver { get { return TimeLeft <= 0; } }

        internal BillionaireRespinState(int timeLeft, int size, int diamondsAdded, long runningWin)
        {
            TimeLeft = timeLeft;
            Size = size;
            DiamondsAdded = diamondsAdded;
            RunningWin = runningWin;
        }
    }

    public sealed class BillionaireRespinStep
    {
        public int ShownSize { get; private set; }
        public int TimeLeft { get; private set; }

        public long BoardGain { get; private set; }

        public long BoxGain { get; private set; }

        public BillionaireRespinState After { get; private set; }

        /// <summary>
        /// This is the chain's running total, including this step's board and box gains.
        /// </summary>
        public long SpinWin { get { return After.RunningWin; } }

        internal BillionaireRespinStep(int shownSize, int timeLeft, long boardGain, long boxGain, BillionaireRespinState after)
        {
            ShownSize = shownSize;
            TimeLeft = timeLeft;
            BoardGain = boardGain;
            BoxGain = boxGain;
            After = after;
        }
    }
}
