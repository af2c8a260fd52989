using System.Collections.Generic;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// A replayed round: its base info notice and the rounds that follow it.
    /// </summary>
    public sealed class ZeusReplayMessages
    {
        public ZeusBaseInfoNotice Base { get; }

        /// <summary>
        /// The rounds are stored as passed in, not copied.
        /// </summary>
        public IReadOnlyList<ZeusRoundInfo> Rounds { get; }

        public ZeusReplayMessages(ZeusBaseInfoNotice @base, IReadOnlyList<ZeusRoundInfo> rounds)
        {
            Base = @base;
            Rounds = rounds;
        }
    }
}
