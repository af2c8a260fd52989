using System.Collections.Generic;

namespace Clone.Core.Olympus {
    /// <summary>
    /// What the next sign-in says about the session a saved row left behind:
    /// the notice, the spin to continue, the saved round and the session's
    /// free-game state.
    /// </summary>
    public sealed class ZeusStartState {
        /// <summary>The sign-in notice.</summary>
        public ZeusBaseInfoNotice Notice { get; }

        /// <summary>The spin to continue, or <c>null</c>.</summary>
        public ZeusScriptedSpin Spin { get; }

        /// <summary>The index of the saved round within <see cref="Spin"/>.</summary>
        public int SavedRound { get; }

        /// <summary>Copies of the rounds of <see cref="Spin"/> after <see cref="SavedRound"/>.</summary>
        public IReadOnlyList<ZeusRoundInfo> PendingRounds {
            get {
                List<ZeusRoundInfo> rounds = new List<ZeusRoundInfo>();
                // With no spin there is nothing pending, and a null Spin gives an empty list.
                if (Spin != null) {
                    // If SavedRound is the last index or beyond, the list is empty; the rounds are
                    // cloned, so the spin's own rounds stay unchanged.
                    for (int i = SavedRound + 1; i < Spin.Rounds.Count; i++) rounds.Add(Spin.Rounds[i].Clone());
                }
                return rounds;
            }
        }

        /// <summary>
        /// The session's free-game state as the saved row left it, passed in unchanged at
        /// construction.
        /// </summary>
        public int SessionFreeTimes { get; }
        public int SessionFreeTotalRound { get; }
        public long SessionFreeTotalWin { get; }
        public int SessionFreeGameMultiple { get; }

        /// <summary>
        /// Read from the notice, so Notice must not be null when Kind is read.
        /// </summary>
        public ZeusContinueKind Kind => Notice.Continue;

        internal ZeusStartState(ZeusBaseInfoNotice notice, ZeusScriptedSpin spin, int savedRound,
            int sessionFreeTimes, int sessionFreeTotalRound, long sessionFreeTotalWin, int sessionFreeGameMultiple) {
            Notice = notice;
            Spin = spin;
            SavedRound = savedRound;
            SessionFreeTimes = sessionFreeTimes;
            SessionFreeTotalRound = sessionFreeTotalRound;
            SessionFreeTotalWin = sessionFreeTotalWin;
            SessionFreeGameMultiple = sessionFreeGameMultiple;
        }
    }
}
