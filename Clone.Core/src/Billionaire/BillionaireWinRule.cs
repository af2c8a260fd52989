/*
 * Scores one main spin of a grid of up to 20 symbol cells. Groups counts each line symbol, adds
 * every wild to each symbol that appears, and turns the totals into win groups through
 * BillionairePayTable. Evaluate combines those groups with the scatter count and win, the wild
 * multiplier, a per-slot win array and per-cell flags into one BillionaireMainResult. Only the
 * first MainCells entries of cells are read.
 */
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    public static class BillionaireWinRule
    {
        public const int MainCells = 20;

        public const int RespinCells = 25;

        public const int MatchWinSlots = 10;

        private const int WildBase = 10000;

        public static IReadOnlyList<BillionaireWinGroup> Groups(IReadOnlyList<int> cells, long bet)
        {
            int count = System.Math.Min(cells.Count, MainCells);
            int wilds = 0;
            int[] symbolCounts = new int[11];
            for (int i = 0; i < count; i++)
            {
                int s = cells[i];
                if (BillionaireIds.IsWild(s))
                {
                    wilds++;
                }
                else if (BillionairePayTable.IsLineSymbol(s))
                {
                    symbolCounts[s]++;
                }
            }
            List<BillionaireWinGroup> groups = new List<BillionaireWinGroup>();
            // Symbols are visited in ascending order from 2 to 10, so the order of groups, and
            // therefore each group's Flag, follows symbol value.
            for (int symbol = 2; symbol <= MatchWinSlots; symbol++)
            {
                if (symbolCounts[symbol] == 0)
                {
                    continue;
                }
                // Wilds count toward every symbol present, e.g. three 5s and two wilds give a
                // total of 5 for symbol 5 and 3 for a symbol seen once; a symbol that appears only
                // through wilds gets no group.
                int total = symbolCounts[symbol] + wilds;
                int wins = BillionairePayTable.LineCentiBets(symbol, total);
                if (wins == 0)
                {
                    continue;
                }
                // groups.Count before the Add is the new group's index, so flags run 0, 1, 2, ...
                // and at most nine groups fit the ten entries of slotWins.
                groups.Add(new BillionaireWinGroup(symbol, total, BillionairePayTable.GroupWin(symbol, total, bet), groups.Count));
            }
            return groups;
        }

        public static int ScatterCount(IReadOnlyList<int> cells)
        {
            int count = System.Math.Min(cells.Count, MainCells);
            int scatters = 0;
            for (int i = 0; i < count; i++)
            {
                // Cells holding 0 count as scatters.
                if (cells[i] == 0)
                {
                    scatters++;
                }
            }
            return scatters;
        }

        public static long ScatterWin(IReadOnlyList<int> cells, long bet)
        {
            return BillionairePayTable.ScatterWin(ScatterCount(cells), bet);
        }

        public static int WildMultiplier(IReadOnlyList<int> cells)
        {
            int count = System.Math.Min(cells.Count, MainCells);
            int multiplier = 0;
            for (int i = 0; i < count; i++)
            {
                if (BillionaireIds.IsWild(cells[i]))
                {
                    // Each wild adds its value above 10000, so wild cells holding 10002 and 10003
                    // give 5; with no wilds, or a sum below 1, the result is 1.
                    multiplier += cells[i] - WildBase;
                }
            }
            return System.Math.Max(1, multiplier);
        }

        public static int[] PosFlags(IReadOnlyList<int> cells, IReadOnlyList<BillionaireWinGroup> groups)
        {
            int[] flags = new int[MainCells];
            for (int i = 0; i < MainCells; i++)
            {
                // Cells that match no group keep -1, and positions beyond cells.Count are treated
                // as symbol -1.
                flags[i] = -1;
                int symbol = i < cells.Count ? cells[i] : -1;
                if (BillionaireIds.IsWild(symbol))
                {
                    // Wild cells take the flag of the last group, which belongs to the
                    // highest-valued winning symbol.
                    if (groups.Count > 0)
                    {
                        flags[i] = groups[groups.Count - 1].Flag;
                    }
                    continue;
                }
                foreach (BillionaireWinGroup g in groups)
                {
                    if (g.Symbol == symbol)
                    {
                        flags[i] = g.Flag;
                    }
                }
            }
            return flags;
        }

        public static BillionaireMainResult Evaluate(IReadOnlyList<int> cells, long bet)
        {
            IReadOnlyList<BillionaireWinGroup> groups = Groups(cells, bet);
            long[] slotWins = new long[MatchWinSlots];
            // line sums only the group wins; the scatter win and the wild multiplier are passed
            // along separately and are not applied here.
            long line = 0;
            foreach (BillionaireWinGroup g in groups)
            {
                slotWins[g.Flag] = g.Win;
                line += g.Win;
            }
            return new BillionaireMainResult(groups, ScatterCount(cells), ScatterWin(cells, bet), WildMultiplier(cells), slotWins, PosFlags(cells, groups), line);
        }
    }
}
