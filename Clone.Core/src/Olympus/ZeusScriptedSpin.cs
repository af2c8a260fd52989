using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus {
    /// <summary>
    /// One spin's rounds, in order: row 0 is the opening round, every later row
    /// one further round of the spin.
    /// </summary>
    public sealed class ZeusScriptedSpin {
        private readonly ZeusRoundInfo[] _rounds;

        /// <summary>The rounds, in sending order; row 0 is the opening round.</summary>
        public IReadOnlyList<ZeusRoundInfo> Rounds => _rounds;

        /// <summary>`0` main, `1` free: the scene the spin was decided in.</summary>
        public int GameType => _rounds[0].GameType;

        /// <summary>The last round.</summary>
        public ZeusRoundInfo Last => _rounds[_rounds.Length - 1];

        /// <summary>
        /// Build a spin from its rounds, copied. One spin shares one
        /// <c>GameType</c>, its <c>iRoundNum</c>s run 0..n-1, every round but
        /// the last carries a win and the last carries none.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="rounds"/> is empty, holds a null or board-less round, mixes scenes, breaks the 0..n-1 sequence, holds a negative free count or win, or places a win wrongly.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rounds"/> is <c>null</c>.</exception>
        public ZeusScriptedSpin(IEnumerable<ZeusRoundInfo> rounds) {
            if (rounds == null) throw new ArgumentNullException(nameof(rounds));
            List<ZeusRoundInfo> copy = new List<ZeusRoundInfo>();
            foreach (ZeusRoundInfo r in rounds) {
                if (r == null) throw new ArgumentException("a scripted round is null", nameof(rounds));
                if (r.Board == null) throw new ArgumentException("scripted round " + copy.Count + " has no board", nameof(rounds));
                // Rounds are cloned as they are taken in, so a caller changing its rounds later
                // cannot break the checks made below; the boards stay shared.
                copy.Add(r.Clone());
            }
            if (copy.Count == 0) throw new ArgumentException("a spin has at least one round", nameof(rounds));
            int game = copy[0].GameType;
            // There are exactly two scenes.
            if (game != 0 && game != 1) throw new ArgumentException("iGameType " + game + " is neither 0 (main) nor 1 (free)", nameof(rounds));
            for (int i = 0; i < copy.Count; i++) {
                ZeusRoundInfo r = copy[i];
                // A spin's rounds are numbered 0, 1, 2, ...
                if (r.RoundNum != i) throw new ArgumentException("round " + i + " has iRoundNum " + r.RoundNum + " (rounds of one spin count up from 0)", nameof(rounds));
                if (r.GameType != game) throw new ArgumentException("round " + i + " has iGameType " + r.GameType + ", the spin's first round has " + game, nameof(rounds));
                // The free counts and wins cannot be negative.
                if (r.FreeTimes < 0 || r.FreeTotalRound < 0 || r.FreeTotalWin < 0 || r.FreeGameMultiple < 0 || r.ScatterWin < 0) {
                    throw new ArgumentException("round " + i + " has a negative free-game count or win (iFreeTimes " + r.FreeTimes + ", iFreeTotalRound " + r.FreeTotalRound + ", lFreeTotalWin " + r.FreeTotalWin + ", iFreeGameMultiple " + r.FreeGameMultiple + ", lScatterWin " + r.ScatterWin + "): they are the server's counts and wins, a session cannot hold them", nameof(rounds));
                }
                // A spin ends at the first round without a win: every round but
                // the last carries one, and the last carries none.
                bool last = (i == copy.Count - 1);
                // Every round but the last must have a positive RoundWin, so a zero or negative
                // win in the middle of a spin is refused.
                if (!last && r.RoundWin <= 0) throw new ArgumentException("round " + i + " has lRoundWin " + r.RoundWin + " but another round follows (a spin ends at the first round without a win)", nameof(rounds));
                // The last round must hold exactly zero, so a negative win there is also refused.
                if (last && r.RoundWin != 0) throw new ArgumentException("the last round (" + i + ") has lRoundWin " + r.RoundWin + ": the client would ask for another round (a spin ends at the first round without a win)", nameof(rounds));
            }
            _rounds = copy.ToArray();
        }

        /// <summary>One LUA table per round, in this order.</summary>
        public List<string> ToLuaTables() {
            List<string> tables = new List<string>(_rounds.Length);
            foreach (ZeusRoundInfo r in _rounds) tables.Add(ZeusRoundText.ToLuaTable(r));
            return tables;
        }

        /// <summary>Copies of the rounds, in order.</summary>
        public List<ZeusRoundInfo> CloneRounds() {
            List<ZeusRoundInfo> copy = new List<ZeusRoundInfo>(_rounds.Length);
            foreach (ZeusRoundInfo r in _rounds) copy.Add(r.Clone());
            return copy;
        }
    }
}
