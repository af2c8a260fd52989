/*
 * Rechecks a round message against the local rules and reports each mismatch as text. A round that
 * follows one with respin time left is scored as a respin: the previous SpinWin plus board and box
 * gains. Otherwise, GameType 0 or 1 rounds are evaluated from their cells by BillionaireWinRule
 * and compared field by field. Rounds that can't be scored return NotCovered. Callers pass the
 * prior message so that respin rounds chain onto it.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.Billionaire
{
    public sealed class BillionaireDiamondRecord
    {
        public int Pos { get; set; }
        public int Size { get; set; }

        public int DiamondAdd { get; set; }

        public int PosAfter { get; set; }

        public int SizeAfter { get; set; }

        public int RespinTimeLeft { get; set; }
    }

    public sealed class BillionaireRoundMsg
    {
        public int GameType { get; set; }
        public long ScatterWin { get; set; }
        public long SpinWin { get; set; }

        public long FreeTotalWin { get; set; }
        public int FreeTimes { get; set; }
        public int FreeTotalRound { get; set; }

        public int RespinTimeLeft { get; set; }

        /// <summary>
        /// These default to empty rather than null. Check therefore reads missing MatchWin entries
        /// as 0 and skips a PosFlags array that is too short.
        /// </summary>
        public int[] Cells { get; set; } = new int[0];
        public int[] PosFlags { get; set; } = new int[0];
        public long[] MatchWin { get; set; } = new long[0];

        public List<int[]> Boxes { get; set; } = new List<int[]>();
        public int BoxNum { get; set; }

        public int BillionairePos { get; set; }
        public int BillionaireSize { get; set; }

        public List<BillionaireDiamondRecord> Diamonds { get; set; } = new List<BillionaireDiamondRecord>();
    }

    public sealed class BillionaireRoundVerdict
    {
        public bool Covered { get; private set; }
        public IReadOnlyList<string> Problems { get; private set; }

        /// <summary>
        /// A NotCovered verdict never counts as reproducing, even though its problem list is empty.
        /// </summary>
        public bool Reproduces { get { return Covered && Problems.Count == 0; } }

        internal BillionaireRoundVerdict(bool covered, IReadOnlyList<string> problems)
        {
            Covered = covered;
            Problems = problems;
        }

        internal static readonly BillionaireRoundVerdict NotCovered = new BillionaireRoundVerdict(false, new string[0]);
    }

    public static class BillionaireRoundCheck
    {
        /// <summary>GameType 0/1 的回合就结算，其它返回 null。</summary>
        public static BillionaireMainResult Predict(BillionaireRoundMsg msg, long bet)
        {
            if (msg.GameType != 0 && msg.GameType != 1)
                return null;
            return BillionaireWinRule.Evaluate(msg.Cells, bet);
        }

        public static BillionaireRoundVerdict Check(BillionaireRoundMsg msg, long bet, BillionaireRoundMsg prev)
        {
            // A round with respin time left but no prior message has no previous SpinWin to build
            // on.
            if (msg.RespinTimeLeft > 0 && prev == null)
                return BillionaireRoundVerdict.NotCovered;

            var problems = new List<string>();

            if (prev != null && prev.RespinTimeLeft > 0)
            {
                // If the declared box count differs from the number of boxes listed, the round is
                // left unscored rather than summed over the wrong set.
                if (msg.BoxNum > 0 && msg.Boxes.Count != msg.BoxNum)
                    return BillionaireRoundVerdict.NotCovered;
                // Uses the message's own collector position and size. For example, a previous
                // total of 100, a board gain of 5 and one box worth 3 expect 108.
                long expected = prev.SpinWin + BillionaireRespin.Gain(msg.Cells, msg.BillionairePos, msg.BillionaireSize, bet);
                foreach (int[] b in msg.Boxes)
                {
                    expected += BillionaireRespin.BoxGain(b, bet);
                }
                if (msg.SpinWin != expected)
                    problems.Add("llSpinWin " + Num(msg.SpinWin) + " != previous " + Num(prev.SpinWin) + " + respin gain = " + Num(expected));
                return new BillionaireRoundVerdict(true, problems);
            }

            BillionaireMainResult p = Predict(msg, bet);
            if (p == null) return BillionaireRoundVerdict.NotCovered;
            // Ten match-win slots are compared, with missing message entries counted as 0, and
            // only the first mismatch is reported.
            for (int i = 0; i < 10; i++)
            {
                long got = i < msg.MatchWin.Length ? msg.MatchWin[i] : 0;
                if (got != p.MatchWin[i])
                {
                    problems.Add("llMatchWin[" + i + "] " + Num(got) + " != predicted " + Num(p.MatchWin[i]));
                    break;
                }
            }
            if (msg.ScatterWin != p.ScatterWin)
                problems.Add("llScatterWin " + Num(msg.ScatterWin) + " != predicted " + Num(p.ScatterWin));
            if (msg.SpinWin != p.SpinWin)
                problems.Add("llSpinWin " + Num(msg.SpinWin) + " != sum of the groups x the wild multipliers " + Num(p.SpinWin));
            // Position flags are compared only when the message carries at least 20, and again
            // only the first mismatch is reported.
            if (msg.PosFlags.Length >= 20)
            {
                for (int i = 0; i < 20; i++)
                {
                    if (msg.PosFlags[i] != p.PosFlags[i])
                    {
                        problems.Add("iPosFlags[" + i + "] " + msg.PosFlags[i] + " != predicted " + p.PosFlags[i]);
                        break;
                    }
                }
            }
            return new BillionaireRoundVerdict(true, problems);
        }

        private static string Num(long v)
        {
            // The invariant culture keeps locale group separators out of the problem text.
            return v.ToString(CultureInfo.InvariantCulture);
        }
    }
}
