namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The client-side slot base config, with the fields this flow reads.
    /// It derives the unit bet and the total bet of a spin.
    /// </summary>
    public sealed class SlotBaseInfo
    {
        public int[] BigWinGrade { get; private set; }
        public int GameType { get; private set; }
        public long UnitBet { get; private set; }
        public int BetNum { get; private set; }
        public int LineNum { get; private set; }
        public int FreeTotalRound { get; private set; }
        public long FreeTotalWin { get; private set; }
        public int FreeTimes { get; private set; }
        public int[] AutoSpinTimes { get; private set; }
        public int[] BetPerReel { get; private set; }
        public long[] BetScopes { get; private set; }
        public int MaxBetIndex { get; private set; }
        public int MinBetIndex { get; private set; }
        public int EpicWinGrade { get; private set; }

        public SlotBaseInfo(
            int[] bigWinGrade,
            int gameType,
            long unitBet,
            int betNum,
            int lineNum,
            int freeTotalRound,
            long freeTotalWin,
            int freeTimes,
            int[] autoSpinTimes,
            int[] betPerReel,
            long[] betScopes,
            int maxBetIndex,
            int minBetIndex,
            int epicWinGrade)
        {
            BigWinGrade = bigWinGrade;
            GameType = gameType;
            UnitBet = unitBet;
            BetNum = betNum;
            LineNum = lineNum;
            FreeTotalRound = freeTotalRound;
            FreeTotalWin = freeTotalWin;
            FreeTimes = freeTimes;
            AutoSpinTimes = autoSpinTimes;
            BetPerReel = betPerReel;
            BetScopes = betScopes;
            MaxBetIndex = maxBetIndex;
            MinBetIndex = minBetIndex;
            EpicWinGrade = epicWinGrade;
        }

        /// <summary>
        /// LineNum * UnitBet * BetNum: the coin cost of a spin at the selected bet.
        /// </summary>
        public long TotalBet { get { return LineNum * UnitBet * BetNum; } }

        /// <summary>TotalBet at any scope index: LineNum * BetScopes[i] * BetPerReel[i].</summary>
        public long TotalBetAt(int index)
        {
            // The index must be valid in both arrays. Min and Max are not checked here.
            return LineNum * BetScopes[index] * BetPerReel[index];
        }

        /// <summary>
        /// The info with its selected bet replaced by the value at a given index.
        /// </summary>
        public SlotBaseInfo WithSelectedBet(int index)
        {
            // UnitBet comes from BetScopes[index] and BetNum from BetPerReel[index]. The arrays
            // are shared with this instance, not copied.
            return new SlotBaseInfo(
                BigWinGrade, GameType, BetScopes[index], BetPerReel[index], LineNum, FreeTotalRound,
                FreeTotalWin, FreeTimes, AutoSpinTimes, BetPerReel, BetScopes, MaxBetIndex, MinBetIndex,
                EpicWinGrade);
        }

        /// <summary>
        /// The first index from MinBetIndex to MaxBetIndex whose scope and
        /// per-reel bet match the selected bet, or -1 when none does.
        /// </summary>
        public int FindBetIndex()
        {
            // The loop is bounded by both array lengths as well as MaxBetIndex. The lowest
            // matching index wins, so after WithSelectedBet(i) this can return an earlier index
            // holding the same pair.
            for (var i = MinBetIndex; i <= MaxBetIndex && i < BetScopes.Length && i < BetPerReel.Length; i++)
            {
                if (BetScopes[i] == UnitBet && BetPerReel[i] == BetNum)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
