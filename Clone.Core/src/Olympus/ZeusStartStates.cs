/*
 * Builds the start state for a session resumed in the middle of a game. One factory resumes a free
 * game between spins and has no scripted rounds. The other resumes a spin that still has a tumble
 * to play, and rebuilds the notice from a saved round of a scripted spin.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;

namespace Clone.Core.Olympus
{
    public static class ZeusStartStates
    {
        /// <summary>
        /// Game type 1 in the notice equals ZeusWinRule.FreeGame. The round fields are zero, the
        /// prize notes are null, and an empty board is used when none is given. The state has no
        /// script and a round index of -1.
        /// </summary>
        public static ZeusStartState FreeGameBetweenSpins(
            SlotBaseInfo sitDown,
            int freeTotalRound,
            int freeTimes,
            long freeTotalWin,
            int freeGameMultiple,
            ZeusBoard board = null)
        {
            if (sitDown == null) { throw new ArgumentNullException(nameof(sitDown)); }
            if (freeTotalRound <= 0) { throw new ArgumentOutOfRangeException(nameof(freeTotalRound), "a free game has awarded spins"); }
            if (freeTimes <= 0) { throw new ArgumentOutOfRangeException(nameof(freeTimes), "a continued free game has spins left"); }
            if (freeTotalWin < 0) { throw new ArgumentOutOfRangeException(nameof(freeTotalWin)); }
            if (freeGameMultiple < 0) { throw new ArgumentOutOfRangeException(nameof(freeGameMultiple)); }

            var info = new ZeusBaseInfoNotice(
                ZeusBaseInfoNotice.WithSession(sitDown, 1, freeTotalRound, freeTotalWin, freeTimes),
                board ?? ZeusBaseInfoNotice.EmptyBoard(), 0, 0, 0, 0, 0, freeGameMultiple, null);

            return new ZeusStartState(info, null, -1, freeTimes, freeTotalRound,
                freeTotalWin, freeGameMultiple);
        }

        public static ZeusStartState TumblePending(SlotBaseInfo sitDown, IEnumerable<ZeusRoundInfo> spin,
            int savedRound, ZeusPayTable pay)
        {
            if (sitDown == null) { throw new ArgumentNullException(nameof(sitDown)); }
            if (pay == null) { throw new ArgumentNullException(nameof(pay)); }

            var script = new ZeusScriptedSpin(spin);
            // At least one round must follow the saved one: with four rounds, savedRound may be 0
            // to 2.
            if (savedRound < 0 || savedRound >= script.Rounds.Count - 1)
            {
                throw new ArgumentOutOfRangeException(nameof(savedRound),
                    "a tumble is pending after a winning round: 0 to " + (script.Rounds.Count - 2) + ", got " + savedRound);
            }
            var saved = script.Rounds[savedRound];

            var notes = new List<ZeusPrizeNote>();
            // The prize notes come from evaluating the saved board again, with each base prize
            // multiplied by the seat's unit bet.
            foreach (var item in ZeusWinRule.Parse(saved.Board, pay).Items)
            {
                notes.Add(new ZeusPrizeNote(item.ItemId, item.Count, item.BasePrize * sitDown.UnitBet));
            }
            // In a free game the notice shows one more spin left than the saved round records.
            int freeTimes = script.GameType == ZeusWinRule.FreeGame ? saved.FreeTimes + 1 : saved.FreeTimes;

            var info = new ZeusBaseInfoNotice(ZeusBaseInfoNotice.WithSession(
                    sitDown, script.GameType, saved.FreeTotalRound, saved.FreeTotalWin, freeTimes),
                    saved.Board, saved.RoundNum, saved.RoundWin, saved.RoundMultiple,
                    saved.SpinWin, saved.SpinMultiple, saved.FreeGameMultiple, notes);

            // The totals handed to the state come from the script's final round, while the notice
            // shows the saved round.
            var last = script.Last;
            return new ZeusStartState(info, script, savedRound,
                last.FreeTimes, last.FreeTotalRound, last.FreeTotalWin, last.FreeGameMultiple);
        }
    }
}
