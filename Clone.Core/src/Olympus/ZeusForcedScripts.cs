using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;

namespace Clone.Core.Olympus
{
    /// <summary>The base info of the Olympus room (game 2101).</summary>
    public static class OlympusRoomEntry
    {
        /// <summary>
        /// The room's base info as a sit-down hands it out: the mock server's ladder at its start
        /// bet, in the main game, no free game open.
        /// </summary>
        public static SlotBaseInfo LiveLogProfile => new ZeusMockServer(new FakeWallet(), 0UL).BaseInfoNotice().BaseInfo;
    }

    /// <summary>A drawn session, spin by spin.</summary>
    public sealed class ZeusRoundTable
    {
        public ZeusRoundTable(ZeusScript script)
        {
            Script = script ?? throw new ArgumentNullException(nameof(script));
        }

        /// <summary>The session's spins, in the order they were dealt.</summary>
        public ZeusScript Script { get; }
    }

    /// <summary>Sessions with a forced outcome, dealt by <see cref="ZeusMockServer"/> from a seed.</summary>
    public static class ZeusForcedScripts
    {
        /// <summary>
        /// A free-spins session at the state's bet: the main spin that opens the free game, then
        /// every free spin up to the free game's end. The same seed deals the same session.
        /// </summary>
        /// <param name="skip">How many such sessions to deal and pass over first; 0 takes the first.</param>
        /// <param name="wallet">The wallet the main spins are paid from; null pays them from a new
        /// wallet holding just their bets.</param>
        public static ZeusRoundTable FreeSpins(ZeusBetState state, ulong seed, int skip, FakeWallet wallet)
        {
            if (state == null) throw new ArgumentNullException(nameof(state));
            if (skip < 0) throw new ArgumentOutOfRangeException(nameof(skip));
            long bet = state.LineNum * state.Config.BetScopes[state.BetIndex] * state.Config.BetPerReel[state.BetIndex];
            var server = new ZeusMockServer(wallet ?? new FakeWallet(checked(bet * (skip + 1)), 0, 0, 1), seed, state.Config);

            for (int session = 0; ; session++)
            {
                int first = server.History.Count;
                server.NextForce = ZeusMockForceKind.FreeSpins;
                // Rounds are asked for until the free game the forced spin opened has run out.
                do
                {
                    if (server.Request(state.BetIndex, state.UnitBet) == null)
                        throw new InvalidOperationException("the mock server refused the forced spin at bet index " + state.BetIndex);
                }
                while (server.SpinOpen || server.FreeTimes > 0);

                if (session == skip)
                {
                    var spins = new List<ZeusScriptedSpin>();
                    for (int i = first; i < server.History.Count; i++) spins.Add(server.History[i]);
                    return new ZeusRoundTable(new ZeusScript(spins));
                }
            }
        }
    }
}
