/*
 * Builds the rounds one spin feeds the client and converts them to and from wire messages. A board
 * source supplies a main board that BillionaireWinRule scores. The result either ends the spin,
 * opens a free game whose boards are scored one by one through BillionaireFreeGame, or starts a
 * respin chain in which BillionaireRespin.Step advances each 25-cell board while the builder
 * replays the collector's diamond walk for the wire trailer. BillionaireSpinPlan gathers the
 * rounds and derives summary facts, and BillionaireWire maps a round, or the server's open state,
 * to the notice types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Clone.Core.App.Wallet;
using Clone.Core.Net.Messages;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// The rounds of one spin in hand-out order, with derived facts read by the forced-outcome
    /// search. Only rounds touched by Finish, or the free game's last spin, carry a Credit, so
    /// TotalCredit is what the server pays for the whole spin.
    /// </summary>
    public sealed class BillionaireSpinPlan
    {
        public long Bet { get; set; }
        public List<BillionaireMockRound> Rounds { get; } = new List<BillionaireMockRound>();
        public string Origin { get; set; }

        public long TotalCredit
        {
            get { return Rounds.Sum(r => r.Credit); }
        }

        /// <summary>
        /// The tier of the biggest round.
        /// </summary>
        public int MaxTier
        {
            // An empty plan reports tier 0. The respin trigger round and every respin step before
            // the last keep tier 0, so a respin chain is graded only by its last round.
            get { return Rounds.Count == 0 ? 0 : Rounds.Max(r => r.Tier); }
        }

        public bool HasFreeGame
        {
            get { return Rounds.Any(r => r.Kind == BillionaireRoundKind.FreeTrigger); }
        }

        public bool HasRespin
        {
            get { return Rounds.Any(r => r.Kind == BillionaireRoundKind.RespinTrigger); }
        }

        public bool HasBox
        {
            get { return Rounds.Any(r => r.Msg.BoxNum > 0); }
        }

        public bool HasRetrigger
        {
            // True when free spins were played and the award shown on the last free-game round
            // exceeds the first round's. A trigger showing 10 rounds whose last free round shows
            // 15 counts as retriggered. Rounds[0] exists whenever the Any test passes.
            get { return Rounds.Any(r => r.Kind == BillionaireRoundKind.FreeSpin || r.Kind == BillionaireRoundKind.FreeEnd)
                    && FreeSpinsAwarded > Rounds[0].Msg.FreeTotalRound; }
        }

        public int FreeSpinsAwarded
        {
            get
            {
                // Takes the last GameType 1 round, since each free spin rewrites FreeTotalRound
                // with the running award. Returns 0 when the spin had no free game.
                var shown = Rounds.LastOrDefault(r => r.Msg.GameType == 1);
                return shown == null ? 0 : shown.Msg.FreeTotalRound;
            }
        }

        /// <summary>
        /// The number of respin rounds, the end round included. 0 when no respin
        /// was won.
        /// </summary>
        public int RespinSteps
        {
            get { return Rounds.Count(r => r.Kind == BillionaireRoundKind.RespinStep || r.Kind == BillionaireRoundKind.RespinEnd); }
        }

        /// <summary>The largest collector any respin round showed, diamonds included.</summary>
        public int MaxCollectorSize
        {
            get
            {
                var max = 0;
                foreach (var round in Rounds)
                {
                    if (round.Kind != BillionaireRoundKind.RespinStep && round.Kind != BillionaireRoundKind.RespinEnd)
                    {
                        continue;
                    }
                    // A step's shown size and its size after collecting can differ, so both are
                    // compared: with shown 2 and NextSize 3 the round contributes 3.
                    max = Math.Max(max, Math.Max(round.Msg.BillionaireSize, round.NextSize));
                }
                return max;
            }
        }
    }

    /// <summary>
    /// Assembles a spin from a board source: the rounds the client will be fed.
    ///
    /// The main board is evaluated with <see cref="BillionaireWinRule"/> and the
    /// free game with <see cref="BillionaireFreeGame"/>, so a forced board gets
    /// exactly the payout a random one gets. A respin trigger on a board that
    /// also triggers the free game is refused.
    /// </summary>
    public static class BillionaireSpinBuilder
    {
        /// <summary>
        /// Draws the main board, then follows either its free game or its respin chain to the end,
        /// appending each round in order. Throws on a null source, a bet of 0 or less, a short main
        /// board, a respin trigger that also triggers the free game, or a malformed respin board.
        /// </summary>
        public static BillionaireSpinPlan Build(IBillionaireBoardSource boards, long bet, int randomSeed,
            IReadOnlyList<int> grades, string origin)
        {
            if (boards == null)
            {
                throw new ArgumentNullException("boards");
            }
            if (bet <= 0)
            {
                throw new ArgumentOutOfRangeException("bet");
            }

            var plan = new BillionaireSpinPlan { Bet = bet, Origin = origin };
            var draw = boards.NextMain();
            if (draw.Cells == null || draw.Cells.Length < 20)
            {
                throw new InvalidOperationException("a main board needs 20 cells");
            }

            // Boards longer than 20 cells are accepted, but only the first 20 are scored and kept.
            var cells20 = draw.Cells.Take(20).ToArray();
            var ev = BillionaireWinRule.Evaluate(cells20, bet);
            var free = BillionaireFreeGame.Trigger(ev.ScatterCount);
            if (draw.RespinTrigger && free != null)
            {
                throw new NotSupportedException("a respin trigger on a board with " + ev.ScatterCount
                    + " Scatter was never observed (no capture), so the mock does not build it");
            }

            var round = RoundOf(0, cells20, ev, bet, randomSeed);
            round.RandomWild = draw.RandomWild;
            if (free != null)
            {
                round.Msg.FreeTimes = free.SpinsLeft;
                round.Msg.FreeTotalRound = free.TotalRounds;
                round.Kind = BillionaireRoundKind.FreeTrigger;
            }
            if (draw.RespinTrigger)
            {
                // The trigger round announces 5 respins, and this count also seeds the respin
                // state below.
                round.Msg.RespinTimeLeft = 5;
                round.Kind = BillionaireRoundKind.RespinTrigger;
            }
            plan.Rounds.Add(round);

            // Without a respin, the main round is finished and credited before any free rounds are
            // appended after it.
            if (!draw.RespinTrigger)
            {
                Finish(round, grades);
                if (free != null)
                {
                    BuildFree(plan, boards, free, bet, randomSeed, grades);
                }
                return plan;
            }

            // The chain state is seeded with the respin count and the main board's win. The
            // collector begins at position 3, and banked keeps the main win so each step's
            // respin-only win can be derived.
            var state = BillionaireRespin.Start(round.Msg.RespinTimeLeft, ev.SpinWin);
            int position = 3;
            long banked = ev.SpinWin;
            int guard = 0;
            BillionaireMockRound last = round;
            while (!state.IsOver)
            {
                guard++;
                if (guard > 64)
                {
                    throw new InvalidOperationException("a respin chain longer than 64 rounds");
                }
                // The source is told the round number and the collector's current position and
                // size.
                var rd = boards.NextRespin(guard, position, state.Size);
                if (rd.Cells == null || rd.Cells.Length != 25)
                {
                    throw new InvalidOperationException("a respin board needs 25 cells");
                }
                // Each cash box inside the collector needs exactly one item list, matched by
                // count.
                var boxCells = BillionaireRespinGeometry.BoxCellsInCollector(rd.Cells, position, state.Size);
                if (rd.BoxItems.Count != boxCells.Count)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "respin round {0}: {1} cash box(es) in the collector but {2} item list(s)", guard, boxCells.Count, rd.BoxItems.Count));
                }

                var diamonds = BillionaireRespinGeometry.DiamondCells(rd.Cells);
                // The diamond trailer a step's wire carries, collected nearest first.
                var records = new List<BillionaireDiamondRecord>();
                // The walk replays diamond collection on copies of the state. Only Step below
                // advances the real state.
                int walkPos = position;
                int walkSize = state.Size;
                int added = state.DiamondsAdded;
                // The step spends one respin before any diamond adds time, so the walk starts one
                // below the state's count.
                int walkTime = state.TimeLeft - 1;
                var pending = new List<int>(diamonds);
                while (pending.Count > 0)
                {
                    // Picks the pending diamond cheapest to reach from the current position. The
                    // strict comparison keeps the earliest one on ties.
                    int pickIndex = 0;
                    for (var i = 1; i < pending.Count; i++)
                    {
                        if (BillionaireRespinGeometry.MoveCost(walkPos, walkSize, pending[i])
                            < BillionaireRespinGeometry.MoveCost(walkPos, walkSize, pending[pickIndex]))
                        {
                            pickIndex = i;
                        }
                    }
                    var diamond = pending[pickIndex];
                    pending.RemoveAt(pickIndex);
                    // The collector moves to a stop covering the chosen diamond. Every other
                    // pending diamond inside the collector there is gathered into the same record,
                    // counted on top of the chosen one.
                    var stop = BillionaireRespinGeometry.MoveToCover(walkPos, walkSize, diamond);
                    var collector = BillionaireRespin.CollectorCells(stop, walkSize);
                    int collected = 1;
                    for (var i = pending.Count - 1; i >= 0; i--)
                    {
                        if (collector[pending[i]])
                        {
                            pending.RemoveAt(i);
                            collected++;
                        }
                    }
                    int total = added;
                    added += collected;
                    int before = walkSize;
                    // Each threshold crossed by this collection, with the count before below it
                    // and the count after at or above it, grows the size to at least 3 plus its
                    // index and adds its respin count. With a threshold of 3 at index 0, going
                    // from 2 to 4 diamonds crosses it: size becomes at least 3 and time gains
                    // RespinAdditions[0].
                    for (var t = 0; t < BillionaireRespin.DiamondThresholds.Count; t++)
                    {
                        var threshold = BillionaireRespin.DiamondThresholds[t];
                        if (total < threshold && threshold <= added)
                        {
                            walkSize = Math.Max(walkSize, 3 + t);
                            walkTime += BillionaireRespin.RespinAdditions[t];
                        }
                    }
                    // After growing, the stop is clamped for the new size. That clamped position
                    // is the record's PosAfter and the next leg's start, while Size keeps the size
                    // before growth.
                    int stopped = BillionaireRespinGeometry.Clamp(stop, walkSize);
                    records.Add(new BillionaireDiamondRecord
                    {
                        Pos = stop,
                        Size = before,
                        DiamondAdd = collected,
                        PosAfter = stopped,
                        SizeAfter = walkSize,
                        RespinTimeLeft = walkTime,
                    });
                    walkPos = stopped;
                }

                var boxes = rd.BoxItems.Select(b => (IReadOnlyList<int>)b).ToList();
                // Step is the rule that advances the state; the walk above only describes it for
                // the wire.
                var ev2 = BillionaireRespin.Step(state, rd.Cells, position, boxes, diamonds.Count, bet);
                // The last record must end with the time and size Step produced, or the build
                // throws. With no diamonds there are no records and nothing to compare.
                if (records.Count > 0)
                {
                    var tail = records[records.Count - 1];
                    if (tail.RespinTimeLeft != ev2.TimeLeft || tail.SizeAfter != ev2.After.Size)
                    {
                        throw new InvalidOperationException("the diamond trailer disagrees with the respin rule at round " + guard + " (internal error)");
                    }
                }

                // A respin round carries no line wins: every position flag is -1 and all ten match
                // wins are 0. BillionairePos is the position at the start of the step.
                var msg = new BillionaireRoundMsg
                {
                    GameType = 0,
                    Cells = (int[])rd.Cells.Clone(),
                    PosFlags = Enumerable.Repeat(-1, 25).ToArray(),
                    MatchWin = new long[10],
                    SpinWin = ev2.SpinWin,
                    ScatterWin = 0,
                    FreeTimes = 0,
                    FreeTotalRound = 0,
                    FreeTotalWin = 0,
                    RespinTimeLeft = ev2.TimeLeft,
                    BillionairePos = position,
                    // The size the collector shows during this step.
                    BillionaireSize = ev2.ShownSize,
                    BoxNum = boxes.Count,
                };
                msg.Boxes.AddRange(rd.BoxItems.Select(b => (int[])b.Clone()));
                msg.Diamonds.AddRange(records);

                var kind = ev2.TimeLeft > 0 ? BillionaireRoundKind.RespinStep : BillionaireRoundKind.RespinEnd;
                // RandomWild and RandomSeed repeat the main draw's values on every respin round.
                // RespinWin removes the banked main win: with 200 banked and a step SpinWin of
                // 750, it is 550.
                var item = new BillionaireMockRound
                {
                    Msg = msg,
                    Kind = kind,
                    RoundNum = guard,
                    RandomWild = draw.RandomWild,
                    RandomSeed = randomSeed,
                    Bet = bet,
                    DiamondsTotal = ev2.After.DiamondsAdded,
                    // The win the round's own baseInfo carries: respin-only.
                    RespinWin = ev2.SpinWin - banked,
                    NextPos = walkPos,
                    NextSize = ev2.After.Size,
                };
                plan.Rounds.Add(item);
                // The next step starts from Step's state and from where the diamond walk left the
                // collector, which is the old position when no diamond appeared.
                state = ev2.After;
                position = walkPos;
                last = item;
            }
            // Only the last respin round is credited, with its SpinWin, which includes the banked
            // main win. Its tier grades the chain.
            Finish(last, grades);
            return plan;
        }

        /// <summary>
        /// Plays the free game from the trigger state until it reports over, one round per board,
        /// capped at 200 spins. Free boards are cut to 20 cells without a length check.
        /// </summary>
        private static void BuildFree(BillionaireSpinPlan plan, IBillionaireBoardSource boards, BillionaireFreeGame free,
            long bet, int randomSeed, IReadOnlyList<int> grades)
        {
            var game = free;
            int guard = 0;
            while (!game.IsOver)
            {
                guard++;
                if (guard > 200)
                {
                    throw new InvalidOperationException("a free game longer than " + 200 + " spins");
                }
                var cells = boards.NextFree().Take(20).ToArray();
                var ev = BillionaireWinRule.Evaluate(cells, bet);
                // Spin returns the next game state, and the round is written from it. FreeTimes
                // and FreeTotalRound therefore already include this spin and any retrigger.
                game = game.Spin(ev);
                var round = RoundOf(1, cells, ev, bet, randomSeed);
                round.Msg.FreeTimes = game.SpinsLeft;
                round.Msg.FreeTotalRound = game.TotalRounds;
                round.Msg.FreeTotalWin = game.TotalWin;
                // Each free round is graded on its own spin win, but only the last one is
                // credited, with the game's total win.
                round.Kind = game.IsOver ? BillionaireRoundKind.FreeEnd : BillionaireRoundKind.FreeSpin;
                round.Tier = BillionaireBigWin.Tier(ev.SpinWin, bet, grades);
                if (game.IsOver)
                {
                    round.Credit = game.TotalWin;
                }
                plan.Rounds.Add(round);
            }
        }

        /// <summary>
        /// Builds a main-kind round on a 25-cell message. Callers set the kind, credit and tier
        /// afterwards.
        /// </summary>
        private static BillionaireMockRound RoundOf(int gameType, int[] cells20, BillionaireMainResult ev, long bet, int randomSeed)
        {
            var msg = new BillionaireRoundMsg
            {
                GameType = gameType,
                Cells = Pad(cells20, -1),
                PosFlags = Pad(ev.PosFlags.ToArray(), -1),
                MatchWin = ev.MatchWin.ToArray(),
                ScatterWin = ev.ScatterWin,
                SpinWin = ev.SpinWin,
            };
            return new BillionaireMockRound { Msg = msg, Kind = BillionaireRoundKind.Main, RandomSeed = randomSeed, Bet = bet };
        }

        /// <summary>
        /// Credit covers line and scatter wins, while the tier is graded from SpinWin alone.
        /// </summary>
        private static void Finish(BillionaireMockRound round, IReadOnlyList<int> grades)
        {
            round.Credit = round.Msg.SpinWin + round.Msg.ScatterWin;
            round.Tier = BillionaireBigWin.Tier(round.Msg.SpinWin, round.Bet, grades);
        }

        /// <summary>
        /// Copies the first 25 entries and fills the rest with fill. A 20-cell board gains five -1
        /// cells, and a longer array is cut at 25.
        /// </summary>
        private static int[] Pad(int[] a, int fill)
        {
            var r = new int[25];
            for (var i = 0; i < 25; i++)
            {
                r[i] = i < a.Length ? a[i] : fill;
            }
            return r;
        }
    }

    /// <summary>
    /// Converts mock rounds to and from the wire messages the client reads.
    /// </summary>
    public static class BillionaireWire
    {
        /// <summary>
        /// Arrays are cloned so the wire message shares none with the plan. iBoxNum and
        /// iDiamondCollect come from the list counts, not from BoxNum.
        /// </summary>
        public static BillionaireInfoNoticeDef ToWire(BillionaireMockRound round)
        {
            if (round == null)
            {
                throw new ArgumentNullException("round");
            }
            var m = round.Msg;
            var w = new BillionaireInfoNoticeDef
            {
                iGameType = m.GameType,
                iFreeTotalRound = m.FreeTotalRound,
                iFreeTimes = m.FreeTimes,
                iResult = (int[])m.Cells.Clone(),
                iPosFlags = (int[])m.PosFlags.Clone(),
                iRoundNum = round.RoundNum,
                llFreeTotalWin = m.FreeTotalWin,
                llSpinWin = m.SpinWin,
                llMatchWin = (long[])m.MatchWin.Clone(),
                llScatterWin = m.ScatterWin,
                iRandomSeed = round.RandomSeed,
                iRespinTimeLeft = m.RespinTimeLeft,
                cIsRandomWild = (sbyte)(round.RandomWild ? 1 : 0),
                iBillionairePos = m.BillionairePos,
                iBillionaireSize = m.BillionaireSize,
                iBoxNum = m.Boxes.Count,
                iDiamondCollect = m.Diamonds.Count,
            };
            foreach (var box in m.Boxes)
            {
                var w2 = new BillionaireBoxInfoDef();
                // Each box item is fitted to the wire's fixed iBoxInfo length: shorter ones are
                // padded with 0 and longer ones are cut.
                for (var i = 0; i < w2.iBoxInfo.Length; i++)
                {
                    w2.iBoxInfo[i] = i < box.Length ? box[i] : 0;
                }
                w.boxInfos.Add(w2);
            }
            foreach (var d in m.Diamonds)
            {
                w.diamondCollectInfos.Add(new BillionaireDiamondCollectInfoDef
                {
                    iBillionairePos = d.Pos,
                    iBillionaireSize = d.Size,
                    iDiamondAdd = d.DiamondAdd,
                    iBillionairePosAfter = d.PosAfter,
                    iBillionaireSizeAfter = d.SizeAfter,
                    iRespinTimeLeft = d.RespinTimeLeft,
                });
            }
            return w;
        }

        /// <summary>
        /// Reads a wire message back into a round message.
        /// </summary>
        public static BillionaireRoundMsg FromWire(BillionaireInfoNoticeDef w)
        {
            if (w == null)
            {
                throw new ArgumentNullException("w");
            }
            var r = new BillionaireRoundMsg
            {
                GameType = w.iGameType,
                Cells = (int[])w.iResult.Clone(),
                PosFlags = (int[])w.iPosFlags.Clone(),
                MatchWin = (long[])w.llMatchWin.Clone(),
                ScatterWin = w.llScatterWin,
                SpinWin = w.llSpinWin,
                FreeTotalWin = w.llFreeTotalWin,
                FreeTimes = w.iFreeTimes,
                FreeTotalRound = w.iFreeTotalRound,
                RespinTimeLeft = w.iRespinTimeLeft,
                BoxNum = w.iBoxNum,
                BillionairePos = w.iBillionairePos,
                BillionaireSize = w.iBillionaireSize,
            };
            foreach (var box in w.boxInfos)
            {
                r.Boxes.Add((int[])box.iBoxInfo.Clone());
            }
            foreach (var d in w.diamondCollectInfos)
            {
                r.Diamonds.Add(new BillionaireDiamondRecord
                {
                    Pos = d.iBillionairePos,
                    Size = d.iBillionaireSize,
                    DiamondAdd = d.iDiamondAdd,
                    PosAfter = d.iBillionairePosAfter,
                    SizeAfter = d.iBillionaireSizeAfter,
                    RespinTimeLeft = d.iRespinTimeLeft,
                });
            }
            return r;
        }

        /// <summary>
        /// The base-info notice of the room at this moment: the base room when no
        /// spin is open, otherwise the free-game and respin state of the last
        /// round handed out.
        /// </summary>
        public static BillionaireBaseInfoNoticeDef BaseInfoToWire(BillionaireMockServer server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }
            var config = server.Config;
            var w = new BillionaireBaseInfoNoticeDef();
            var info = w.baseInfo;
            // BigWinGrades needs at least four entries: the first three go here and the fourth
            // becomes the epic grade.
            info.iBigWinGrade = new[] { config.BigWinGrades[0], config.BigWinGrades[1], config.BigWinGrades[2] };
            info.iUnitBet = server.BetAt(server.SelectedBetIndex);
            info.iBetNum = 1;
            info.iLineNum = 1;
            for (var i = 0; i < BillionaireMockConfig.TempAutoSpinTimes.Length; i++)
            {
                info.iAutoSpinTimes[i] = BillionaireMockConfig.TempAutoSpinTimes[i];
            }
            for (var i = 0; i < BillionaireMockConfig.TempBetLadder.Length; i++)
            {
                info.iBetScopes[i] = BillionaireMockConfig.TempBetLadder[i];
            }
            info.iMaxBetIndex = 22;
            info.iMinBetIndex = 0;

            w.iEpicWinGrade = config.BigWinGrades[3];
            for (var i = 0; i < 25; i++)
            {
                w.iResult[i] = -1;
            }
            for (var i = 0; i < 3; i++)
            {
                w.iDiamondConfig[i] = BillionaireMockConfig.TempDiamondConfig[i];
            }
            w.cM1Type = 0;

            // SpinOpen turns false once the final round is handed out, so the notice falls back to
            // the base room even though LastRound is still set.
            var last = server.SpinOpen ? server.LastRound : null;
            if (last != null)
            {
                var m = last.Msg;
                if (m.GameType == 1 || last.Kind == BillionaireRoundKind.FreeTrigger)
                {
                    info.iGameType = 1;
                    info.iFreeTotalRound = m.FreeTotalRound;
                    info.iFreeTimes = m.FreeTimes;
                    info.iFreeTotalWin = m.FreeTotalWin;
                }
                // A chain's end round has 0 respins left, so only a chain that is still running
                // reports respin state. A free trigger round is still GameType 0, which is why its
                // kind is also checked above.
                if (m.RespinTimeLeft > 0)
                {
                    w.iRespinTimeLeft = m.RespinTimeLeft;
                    w.iRoundNum = last.RoundNum;
                    if (last.Kind != BillionaireRoundKind.RespinTrigger)
                    {
                        Array.Copy(m.Cells, w.iResult, 25);
                    }
                    // The trigger round carries no NextPos or NextSize, so fixed values are sent
                    // instead; position 3 matches the builder's starting position.
                    w.iBillionairePos = last.Kind == BillionaireRoundKind.RespinTrigger
                        ? 3 : last.NextPos;
                    w.iBillionaireSize = last.Kind == BillionaireRoundKind.RespinTrigger
                        ? 2 : last.NextSize;
                    w.iDiamondNum = last.DiamondsTotal;
                    w.llRespinWin = last.RespinWin;
                }
            }
            return w;
        }
    }
}
