using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus {
    /// <summary>
    /// One replay record: the three big-win grades (small, big, mega), the epic
    /// grade, the bet in jetons, then one 240-byte round struct per recorded
    /// round. <see cref="Records"/> holds the rounds in storage order.
    /// </summary>
    public sealed class ZeusReplayRecord {
        /// <summary>One round struct, in bytes.</summary>
        public const int RecordBytes = 240;

        /// <summary>The config struct, in bytes.</summary>
        public const int ConfigBytes = 24;

        /// <summary>`iBigWinGrade`: three grades.</summary>
        public IReadOnlyList<int> BigWinGrade { get; }

        /// <summary>`iEpicWinGrade`: the win multiple of the epic bar.</summary>
        public int EpicWinGrade { get; }

        /// <summary>`lBetJQ`: the spin's total bet in jetons.</summary>
        public long BetJq { get; }

        /// <summary>The rounds, in storage order.</summary>
        public IReadOnlyList<ZeusRoundInfo> Records { get; }

        /// <param name="bigWinGrade3">Three grades: small, big, mega.</param>
        /// <param name="epicWinGrade">The epic bar's win multiple.</param>
        /// <param name="betJq">The spin's total bet in jetons.</param>
        /// <param name="records">The rounds, in storage order, at least one.</param>
        public ZeusReplayRecord(int[] bigWinGrade3, int epicWinGrade, long betJq, IEnumerable<ZeusRoundInfo> records) {
            if (bigWinGrade3 == null || bigWinGrade3.Length != 3) throw new ArgumentException("iBigWinGrade holds 3 grades", nameof(bigWinGrade3));
            if (records == null) throw new ArgumentNullException(nameof(records));
            // Copies the grades, so a later change to the caller's array cannot reach this record.
            BigWinGrade = (int[]) bigWinGrade3.Clone();
            EpicWinGrade = epicWinGrade;
            BetJq = betJq;
            // Each round is cloned, so clearing AddExp below never touches the caller's round; the
            // board itself stays shared.
            List<ZeusRoundInfo> copy = new List<ZeusRoundInfo>();
            foreach (ZeusRoundInfo r in records) {
                if (r == null || r.Board == null) throw new ArgumentException("a record has a board", nameof(records));
                ZeusRoundInfo c = r.Clone();
                // the packed round struct has no experience field.
                c.AddExp = 0;
                copy.Add(c);
            }
            // The count is checked after the loop because records may be a lazy sequence that can
            // only be walked once.
            if (copy.Count == 0) throw new ArgumentException("a record holds at least one message", nameof(records));
            Records = copy.AsReadOnly();
        }

        /// <summary>
        /// Build the record a scripted spin's rounds leave behind: a leading
        /// round on the idle board, carrying the first round's free-game fields,
        /// then the spin's rounds.
        /// </summary>
        /// <param name="spin">The settled spin.</param>
        /// <param name="bigWinGrade3">`iBigWinGrade`: three grades.</param>
        /// <param name="epicWinGrade">`iEpicWinGrade`: the win multiple of the epic bar.</param>
        /// <param name="betJq">`lBetJQ`: the spin's total bet in jetons.</param>
        public static ZeusReplayRecord FromSpin(ZeusScriptedSpin spin, int[] bigWinGrade3, int epicWinGrade, long betJq) {
            if (spin == null) throw new ArgumentNullException(nameof(spin));
            // Rounds[0] always exists, since a ZeusScriptedSpin cannot be built with no rounds.
            ZeusRoundInfo first = spin.Rounds[0];
            // The leading round takes its free-game fields from the first round; RoundNum, the
            // wins and the multiples stay zero.
            ZeusRoundInfo recorded = new ZeusRoundInfo {
                GameType = first.GameType, FreeTotalRound = first.FreeTotalRound,
                FreeTimes = first.FreeTimes, FreeTotalWin = first.FreeTotalWin,
                FreeGameMultiple = first.FreeGameMultiple, Board = ZeusIdleBoards.Get(19),
            };
            // The record holds one more round than the spin: with a three-round spin, the record
            // has four rounds and Encode returns five strings.
            List<ZeusRoundInfo> records = new List<ZeusRoundInfo> { recorded };
            records.AddRange(spin.Rounds);
            return new ZeusReplayRecord(bigWinGrade3, epicWinGrade, betJq, records);
        }

        /// <summary>
        /// Pack the record as a list of LZ4 hex blobs, one per string: the
        /// list <see cref="Decode"/> reads back.
        /// </summary>
        /// <returns>One string per round, then the config struct's.</returns>
        public string[] Encode() {
            string[] args = new string[Records.Count + 1];
            for (int i = 0; i < Records.Count; i++) args[i] = ReplayLz4.EncodeHex(PackRecord(Records[i]));
            // The config blob goes last; Decode reads it from the last string and treats every
            // string before it as a round.
            args[Records.Count] = ReplayLz4.EncodeHex(PackConfig());
            return args;
        }

        private static void Put32(byte[] b, int at, int v) {
            // Little-endian. For example, 0x01020304 is stored as 04 03 02 01.
            b[at] = (byte) v; b[at + 1] = (byte) (v >> 8); b[at + 2] = (byte) (v >> 16); b[at + 3] = (byte) (v >> 24);
        }

        private static void Put64(byte[] b, int at, long v) {
            for (int i = 0; i < 8; i++) b[at + i] = (byte) (v >> (8 * i));
        }

        /// <summary>
        /// The top byte shifted left by 24 sets the sign bit, so a stored int of any sign reads
        /// back whole.
        /// </summary>
        private static int Get32(byte[] b, int at) => b[at] | (b[at + 1] << 8) | (b[at + 2] << 16) | (b[at + 3] << 24);

        private static long Get64(byte[] b, int at) {
            long v = 0;
            // Reads from the high byte down, the reverse of Put64, so the byte order is the same.
            for (int i = 7; i >= 0; i--) v = (v << 8) | b[at + i];
            return v;
        }

        private static byte[] PackRecord(ZeusRoundInfo r) {
            // `i1` is read back signed: a board cell like 150 would come back
            // as -106 with no error.
            if (r.GameType < -128 || r.GameType > 127) throw new ArgumentException("bGameType " + r.GameType + " does not fit i1");
            // The array starts all zero, so the padding bytes and any unwritten gaps are zero in
            // every struct.
            byte[] b = new byte[RecordBytes];
            // +00 i1 iGameType
            b[0] = unchecked((byte) (sbyte) r.GameType);
            // +01..+03 stay zero
            // +04 iFreeTotalRound
            Put32(b, 4, r.FreeTotalRound);
            // +08 iFreeTimes; +12 iRoundNum
            Put32(b, 8, r.FreeTimes);
            Put32(b, 12, r.RoundNum);
            // +16 iRoundMultiple; +20 iSpinMultiple; +24 iFreeGameMultiple
            Put32(b, 16, r.RoundMultiple);
            Put32(b, 20, r.SpinMultiple);
            Put32(b, 24, r.FreeGameMultiple);
            // +28 board symbols[30] i1; +58 multipliers[30] i1, clamped to 0..127;
            // +120 multipliers[30] i4.
            for (int i = 0; i < 30; i++) {
                int sym = r.Board.Symbol(i);
                if (sym < -128 || sym > 127) throw new ArgumentException("symbol " + sym + " at cell " + i + " does not fit i1");
                b[28 + i] = unchecked((byte) (sbyte) sym);
                int m = r.Board.Multiplier(i);
                // A multiplier of 300 is stored here as 127 and -5 as 0; the i4 copy at +120 keeps
                // the real value, and that copy is the one UnpackRecord reads.
                b[58 + i] = unchecked((byte) (sbyte) (m > 127 ? 127 : (m < 0 ? 0 : m)));
                Put32(b, 120 + 4 * i, m);
            }
            // +88 lScatterWin; +96 lFreeTotalWin; +104 lRoundWin; +112 lSpinWin.
            Put64(b, 88, r.ScatterWin);
            Put64(b, 96, r.FreeTotalWin);
            Put64(b, 104, r.RoundWin);
            Put64(b, 112, r.SpinWin);
            return b;
        }

        private byte[] PackConfig() {
            byte[] b = new byte[ConfigBytes];
            for (int i = 0; i < 3; i++) Put32(b, 4 * i, BigWinGrade[i]);
            Put32(b, 12, EpicWinGrade);
            Put64(b, 16, BetJq);
            return b;
        }

        /// <summary>
        /// Decode a replay answer: <paramref name="strings"/> holds one LZ4 hex
        /// blob per record and last the config struct's. The size of every
        /// struct is checked.
        /// </summary>
        public static ZeusReplayRecord Decode(IReadOnlyList<string> strings) {
            if (strings == null) throw new ArgumentNullException(nameof(strings));
            if (strings.Count < 2) throw new FormatException("a replay answer holds at least one record and the config, this has " + strings.Count + " strings");
            // The config is read first, so a bad config string fails before any round is decoded.
            byte[] cfg = Unpack(strings[strings.Count - 1], ConfigBytes, "the config");
            int[] grade = new[] { Get32(cfg, 0), Get32(cfg, 4), Get32(cfg, 8) };
            int epicGrade = Get32(cfg, 12);
            long betJq = Get64(cfg, 16);
            List<ZeusRoundInfo> records = new List<ZeusRoundInfo>();
            for (int i = 0; i < strings.Count - 1; i++) records.Add(UnpackRecord(Unpack(strings[i], RecordBytes, "record " + i)));
            return new ZeusReplayRecord(grade, epicGrade, betJq, records);
        }

        private static byte[] Unpack(string hex, int expectedBytes, string what) {
            // The 20480 is passed to DecodeHex as a limit; either way, the exact size check below
            // rejects any blob whose length differs from the struct.
            byte[] b = ReplayLz4.DecodeHex(hex, 20480);
            if (b.Length != expectedBytes) throw new FormatException(what + " decodes to " + b.Length + " bytes, the struct is " + expectedBytes);
            return b;
        }

        /// <summary>
        /// The clamped multiplier bytes at +58 are skipped here; the board is rebuilt from the
        /// symbols and the i4 multipliers alone.
        /// </summary>
        private static ZeusRoundInfo UnpackRecord(byte[] b) {
            int[] sym = new int[30], mult = new int[30];
            for (int i = 0; i < 30; i++) {
                sym[i] = unchecked((sbyte) b[28 + i]);
                mult[i] = Get32(b, 120 + 4 * i);
            }
            return new ZeusRoundInfo {
                GameType = unchecked((sbyte) b[0]), FreeTotalRound = Get32(b, 4), FreeTimes = Get32(b, 8),
                RoundNum = Get32(b, 12), RoundMultiple = Get32(b, 16), SpinMultiple = Get32(b, 20),
                FreeGameMultiple = Get32(b, 24), Board = new ZeusBoard(sym, mult),
                ScatterWin = Get64(b, 88), FreeTotalWin = Get64(b, 96), RoundWin = Get64(b, 104), SpinWin = Get64(b, 112),
            };
        }

        /// <summary>
        /// The replay's messages for the client: a fresh base-info notice built
        /// from the record's grades and bet, then the rounds.
        /// </summary>
        public ZeusReplayMessages ToClientMessages() {
            // The notice's bet entries all come from this one line bet, derived from the record's
            // total bet.
            long lineBet = ZeusBetConfig.ReplayUnitBet(BetJq);
            ZeusBaseInfoNotice notice = ZeusBaseInfoNotice.Fresh(new App.Backend.SlotBaseInfo(
                new[] { BigWinGrade[0], BigWinGrade[1], BigWinGrade[2] }, Records[0].GameType, lineBet,
                10, 50, 0, 0L, 0,
                new[] { 10, 100, 500, -1, -1 }, new[] { 10 }, new long[] { lineBet },
                0, 0, EpicWinGrade));
            List<ZeusRoundInfo> rounds = new List<ZeusRoundInfo>(Records.Count);
            for (int i = 0; i < Records.Count; i++) {
                // The rounds are cloned, so the changes below leave Records as stored.
                ZeusRoundInfo r = Records[i].Clone();
                r.AddExp = 0;
                if (i == 0) {
                    // the first round carries no round number or wins,
                    // whatever the storage row holds.
                    r.RoundNum = 0;
                    r.RoundWin = 0;
                    r.SpinWin = 0;
                }
                rounds.Add(r);
            }
            return new ZeusReplayMessages(notice, rounds.AsReadOnly());
        }
    }
}
