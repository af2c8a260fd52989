using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus {
    /// <summary>
    /// A scripted session: its spins, in order.
    /// </summary>
    public sealed class ZeusScript {
        private readonly ZeusScriptedSpin[] _spins;

        /// <summary>The spins, in sending order.</summary>
        public IReadOnlyList<ZeusScriptedSpin> Spins => _spins;

        /// <summary>How many spins the session holds.</summary>
        public int Count => _spins.Length;

        /// <summary>How many rounds the session holds in all.</summary>
        public int RoundCount {
            get { int n = 0; foreach (ZeusScriptedSpin s in _spins) n += s.Rounds.Count; return n; }
        }

        /// <summary>
        /// Copies the spins in order. The spins themselves stand as built, since
        /// each of them already passed <see cref="ZeusScriptedSpin"/>'s own checks.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="spins"/> is empty or holds a null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="spins"/> is <c>null</c>.</exception>
        public ZeusScript(IEnumerable<ZeusScriptedSpin> spins) {
            if (spins == null) throw new ArgumentNullException(nameof(spins));
            List<ZeusScriptedSpin> copy = new List<ZeusScriptedSpin>();
            foreach (ZeusScriptedSpin s in spins) {
                if (s == null) throw new ArgumentException("a scripted spin is null", nameof(spins));
                // Spins are stored as given, without cloning; ZeusScriptedSpin shows its rounds
                // only read-only, though the round objects themselves can still be changed.
                copy.Add(s);
            }
            if (copy.Count == 0) throw new ArgumentException("a script has at least one spin", nameof(spins));
            _spins = copy.ToArray();
        }

        /// <summary>
        /// Groups rounds into spins: a spin starts at every
        /// <c>iRoundNum = 0</c>, and each spin is checked by
        /// <see cref="ZeusScriptedSpin"/>.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="rounds"/> is empty, holds a null, opens mid-spin, or is not a valid sequence.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rounds"/> is <c>null</c>.</exception>
        public static ZeusScript FromRounds(IEnumerable<ZeusRoundInfo> rounds) {
            if (rounds == null) throw new ArgumentNullException(nameof(rounds));
            List<ZeusScriptedSpin> spins = new List<ZeusScriptedSpin>();
            List<ZeusRoundInfo> pending = null;
            foreach (ZeusRoundInfo r in rounds) {
                if (r == null) throw new ArgumentException("a scripted round is null", nameof(rounds));
                // Every RoundNum of 0 starts a new spin, so a spin that numbers 0, 1, 0 splits in
                // two here instead of failing.
                if (r.RoundNum == 0) {
                    // ZeusScriptedSpin checks each group as it closes, so a broken spin throws
                    // before any later round is read.
                    if (pending != null) spins.Add(new ZeusScriptedSpin(pending));
                    pending = new List<ZeusRoundInfo>();
                } else if (pending == null) {
                    // Only the first round can hit this check; once pending is set, every later
                    // round goes into some spin.
                    throw new ArgumentException("the first round has iRoundNum " + r.RoundNum + " (a spin starts at 0)", nameof(rounds));
                }
                pending.Add(r);
            }
            if (pending != null) spins.Add(new ZeusScriptedSpin(pending));
            // An empty input leaves the spins empty, and ZeusScript's constructor then throws
            // ArgumentException.
            return new ZeusScript(spins);
        }

        /// <summary>
        /// Reads a script from text lines: blank lines and lines starting with
        /// `#` are skipped, lines with another bracketed message are skipped,
        /// and every other line is parsed as one round.
        /// </summary>
        /// <exception cref="FormatException">A line fails <see cref="ZeusRoundText.Parse(string)"/>, or the text holds no round at all.</exception>
        /// <exception cref="ArgumentException">The parsed rounds are no valid sequence (<see cref="FromRounds(IEnumerable{ZeusRoundInfo})"/>).</exception>
        /// <exception cref="ArgumentNullException"><paramref name="lines"/> is <c>null</c>.</exception>
        public static ZeusScript FromText(IEnumerable<string> lines) {
            if (lines == null) throw new ArgumentNullException(nameof(lines));
            List<ZeusRoundInfo> rounds = new List<ZeusRoundInfo>();
            int n = 0;
            foreach (string line in lines) {
                n++;
                // A null line is treated as blank and skipped.
                string t = line == null ? "" : line.Trim();
                if (t.Length == 0 || t[0] == '#') continue;
                // Bare items, or a line carrying this message's head.
                if (t.IndexOf('】') < 0 || ZeusRoundText.IsRoundLine(t)) {
                    try {
                        rounds.Add(ZeusRoundText.Parse(t));
                    } catch (FormatException e) {
                        throw new FormatException("line " + n + ": " + e.Message, e);
                    }
                }
            }
            // This check makes FromText throw FormatException for text with no round; without it,
            // FromRounds would throw ArgumentException instead.
            if (rounds.Count == 0) throw new FormatException("the text holds no zeus round");
            return FromRounds(rounds);
        }

        /// <summary>One line per round, in sending order - <see cref="ZeusRoundText.FormatLine(ZeusRoundInfo)"/> each.</summary>
        public List<string> ToTextLines() {
            List<string> lines = new List<string>();
            foreach (ZeusScriptedSpin s in _spins) {
                foreach (ZeusRoundInfo r in s.Rounds) lines.Add(ZeusRoundText.FormatLine(r));
            }
            return lines;
        }

        /// <summary>
        /// Check that every spin's <c>iGameType</c> follows the remaining free
        /// count the previous spin left: free while spins remain, else main.
        /// </summary>
        /// <exception cref="ArgumentException">A spin's scene does not follow the remaining free count.</exception>
        public void CheckSession(int freeTimesBefore) {
            int free = freeTimesBefore;
            for (int i = 0; i < _spins.Length; i++) {
                // The expected scene is free (1) whenever free spins remain: with freeTimesBefore
                // 2, the first spin must be free.
                int expected = free > 0 ? 1 : 0;
                if (_spins[i].GameType != expected) {
                    throw new ArgumentException("spin " + i + " has iGameType " + _spins[i].GameType
                        + " but the session is " + (expected == 1
                            ? "in free spins (" + free + " left)"
                            : "in the main game"));
                }
                // Only the last round's FreeTimes carries over to the next spin's expected scene.
                free = _spins[i].Last.FreeTimes;
            }
        }
    }
}
