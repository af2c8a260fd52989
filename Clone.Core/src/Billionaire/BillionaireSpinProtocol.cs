/*
 * Holds the balance arithmetic and the win-highlight loop for a spin. BillionaireSpinLedger
 * predicts the balance after a spin and the gap between the client and wallet balances.
 * BillionaireWinLoop groups winning cells by symbol, sharing wilds across the groups, and Schedule
 * turns those groups into timed highlight steps. TopBarShown picks which balance to display while
 * a spin is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Clone.Core.Billionaire
{
    public static class BillionaireSpinLedger
    {
        public static long ExpectedAfter(long before, long bet, long credit)
        {
            // Before 1000, bet 10 and credit 25 give 1015.
            return before - bet + credit;
        }

        public static long Delta(long clientBalance, long walletBalance)
        {
            // Positive when the client shows more than the wallet.
            return clientBalance - walletBalance;
        }
    }

    public static class BillionaireWinLoop
    {
        public const double GroupSeconds = 2.0;

        public const double PostWinWait = 1.5;

        public const double PostWinWaitAuto = 1.0;

        public const double WinRollSeconds = 1.5;

        /// <summary>
        /// These match M1, LastLineSymbol, WildBase and CoinBase in BillionaireIds.
        /// </summary>
        private const int M1 = 2;
        private const int IconJ = 10;
        private const int Wild = 10000;
        private const int Bonus1 = 20000;

        /// <summary>按图标把中奖格子分组，Wild 格子加进每一组。</summary>
        public static List<int[]> CollectWinCells(int[] result, int[] posFlags)
        {
            var byIcon = new Dictionary<int, List<int>>();
            var wilds = new List<int>();
            if (result != null && posFlags != null)
            {
                for (int p = 0; p < result.Length && p < posFlags.Length; p++)
                {
                    // Cells with a flag of -1 or lower are skipped.
                    if (posFlags[p] <= -1)
                    {
                        continue;
                    }
                    int id = result[p];
                    // Only ids 2 to 10 form groups, and wilds are collected separately. Scatters,
                    // coins, diamonds and every other id are dropped.
                    if (id >= M1 && id <= IconJ)
                    {
                        List<int> list;
                        if (!byIcon.TryGetValue(id, out list))
                        {
                            byIcon[id] = list = new List<int>();
                        }
                        list.Add(p);
                    }
                    else if (id >= Wild && id < Bonus1)
                    {
                        wilds.Add(p);
                    }
                }
            }
            var groups = new List<int[]>();
            // Groups come out in symbol order, 2 to 10, and each ends with every flagged wild, so
            // one wild cell can appear in several groups.
            for (int icon = M1; icon <= IconJ; icon++)
            {
                List<int> list;
                if (byIcon.TryGetValue(icon, out list))
                {
                    list.AddRange(wilds);
                    groups.Add(list.ToArray());
                }
            }
            // If only wilds were flagged, they still form one group.
            if (groups.Count == 0 && wilds.Count > 0)
            {
                groups.Add(wilds.ToArray());
            }
            return groups;
        }

        public struct Step
        {
            public double At;
            public int[] Indexes;
            public bool All;
        }

        /// <summary>多于一组时先整体亮一次，之后每组轮流亮 GroupSeconds 秒，直到 until。</summary>
        public static List<Step> Schedule(List<int[]> groups, double until)
        {
            var steps = new List<Step>();
            if (groups == null || groups.Count == 0)
            {
                return steps;
            }
            double t = 0.0;
            // With several groups, the first step lights their union, listing each cell once, and
            // takes one GroupSeconds slot.
            if (groups.Count > 1)
            {
                var seen = new HashSet<int>();
                var union = new List<int>();
                foreach (int[] g in groups)
                {
                    foreach (int p in g)
                    {
                        if (seen.Add(p))
                        {
                            union.Add(p);
                        }
                    }
                }
                steps.Add(new Step { At = 0.0, Indexes = union.ToArray(), All = true });
                t += GroupSeconds;
            }
            // Groups cycle in order while each step's start time is before until. With 2 groups
            // and until 7, steps start at 0 (all groups), then 2, 4 and 6.
            for (int i = 0; t < until; i = (i + 1) % groups.Count)
            {
                steps.Add(new Step { At = t, Indexes = groups[i], All = false });
                t += GroupSeconds;
            }
            return steps;
        }

        public static double PostWait(bool noRoll)
        {
            return noRoll ? PostWinWaitAuto : PostWinWait;
        }

        public static long TopBarShown(long walletBefore, long bet, long walletAfter, bool spinEnded)
        {
            // Until the spin ends, the top bar shows the balance with the bet already taken and no
            // win added.
            return spinEnded ? walletAfter : walletBefore - bet;
        }
    }
}
