namespace Clone.Core.Olympus {
    /// <summary>
    /// One round of zeus, as packed into a 240-byte round struct
    /// (little-endian):
    /// <list type="table">
    ///   <item><term>+00 i1</term><description><see cref="GameType"/></description></item>
    ///   <item><term>+04 i4</term><description><see cref="FreeTotalRound"/></description></item>
    ///   <item><term>+08 i4</term><description><see cref="FreeTimes"/></description></item>
    ///   <item><term>+12 i4</term><description><see cref="RoundNum"/></description></item>
    ///   <item><term>+16 i4</term><description><see cref="RoundMultiple"/></description></item>
    ///   <item><term>+20 i4</term><description><see cref="SpinMultiple"/></description></item>
    ///   <item><term>+24 i4</term><description><see cref="FreeGameMultiple"/></description></item>
    ///   <item><term>+28 i1[30]</term><description><see cref="Board"/> symbols</description></item>
    ///   <item><term>+58 i1[30]</term><description><see cref="Board"/> multipliers, clamped to 0..127</description></item>
    ///   <item><term>+88 i8</term><description><see cref="ScatterWin"/></description></item>
    ///   <item><term>+96 i8</term><description><see cref="FreeTotalWin"/></description></item>
    ///   <item><term>+104 i8</term><description><see cref="RoundWin"/></description></item>
    ///   <item><term>+112 i8</term><description><see cref="SpinWin"/></description></item>
    ///   <item><term>+120 i4[30]</term><description><see cref="Board"/> multipliers</description></item>
    /// </list>
    /// </summary>
    public sealed class ZeusRoundInfo {
        /// <summary>`iGameType`: `0` main, `1` free.</summary>
        public int GameType;

        /// <summary>`iFreeTotalRound`.</summary>
        public int FreeTotalRound;

        /// <summary>`iFreeTimes`: free spins remaining after this round settles.</summary>
        public int FreeTimes;

        /// <summary>`lFreeTotalWin`: the free session's total win.</summary>
        public long FreeTotalWin;

        /// <summary>`iAddExp`: experience added this round.</summary>
        public int AddExp;

        /// <summary>The per-cell board, symbols and multipliers.</summary>
        public ZeusBoard Board;

        /// <summary>`iRoundNum`: `0`-based within the spin.</summary>
        public int RoundNum;

        /// <summary>`lRoundWin`: this round's win.</summary>
        public long RoundWin;

        /// <summary>`iRoundMultiple`: this round's win multiple.</summary>
        public int RoundMultiple;

        /// <summary>`lSpinWin`: the whole spin's win.</summary>
        public long SpinWin;

        /// <summary>`iSpinMultiple`: the spin's total multiplier.</summary>
        public int SpinMultiple;

        /// <summary>`iFreeGameMultiple`: the free game's multiplier.</summary>
        public int FreeGameMultiple;

        /// <summary>`lScatterWin`: the scatter payout.</summary>
        public long ScatterWin;

        /// <summary>A member-wise copy; the board is shared.</summary>
        public ZeusRoundInfo Clone() => (ZeusRoundInfo) MemberwiseClone();
    }
}
