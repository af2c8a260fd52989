/*
 * Serves the rounds of each spin to the client in order while keeping a wallet in step. The first
 * request of a spin checks and debits the bet, draws a whole plan, forced or random, from one
 * seeded generator, and queues every round. Each later request only dequeues the next round. A
 * round's Credit is paid when that round is handed out, and counters record refusals and any
 * requests whose game type or bet disagree with the open spin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clone.Core.App.Wallet;
using Clone.Core.Net.Messages;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// A deterministic stand-in for the slot server.
    ///
    /// A spin is debited from the wallet once, up front, and a round's win is
    /// credited as that round is handed out. The rounds of a spin are handed out
    /// one at a time, in order.
    /// </summary>
    public sealed class BillionaireMockServer
    {
        private readonly FakeWallet _wallet;
        /// <summary>
        /// One generator serves the server's lifetime, so each spin depends on the seed and on how
        /// many draws earlier spins used.
        /// </summary>
        private readonly BillionaireMockRng _rng;
        /// <summary>
        /// Holds the current spin's rounds not yet handed out; SpinOpen reports whether it is
        /// non-empty.
        /// </summary>
        private readonly Queue<BillionaireMockRound> _open = new Queue<BillionaireMockRound>();
        private BillionaireSpinPlan _current;

        public BillionaireMockServer(FakeWallet wallet, ulong seed, BillionaireMockConfig config = null)
        {
            if (wallet == null)
            {
                throw new ArgumentNullException("wallet");
            }
            _wallet = wallet;
            _rng = new BillionaireMockRng(seed);
            Config = config ?? new BillionaireMockConfig();
            Seed = seed;
        }

        public BillionaireMockConfig Config { get; private set; }
        public ulong Seed { get; private set; }
        public FakeWallet Wallet { get { return _wallet; } }

        /// <summary>
        /// The outcome forced on the next spin drawn; cleared once a spin is drawn.
        /// </summary>
        public BillionaireMockForce NextForce { get; set; }

        public List<BillionaireSpinPlan> History { get; } = new List<BillionaireSpinPlan>();
        public bool SpinOpen { get { return _open.Count > 0; } }
        public int NextGameType { get { return _open.Count == 0 ? 0 : _open.Peek().Msg.GameType; } }
        public BillionaireSpinPlan CurrentPlan { get { return _current; } }
        public BillionaireMockRound LastRound { get; private set; }
        public int SelectedBetIndex { get; private set; } = 1;
        public int Refused { get; private set; }
        public int GameTypeMismatches { get; private set; }
        public int BetMismatches { get; private set; }
        public long TotalDebited { get; private set; }
        public long TotalCredited { get; private set; }

        /// <summary>
        /// Indexes outside 0 to 22 give 0, which Request treats as a refusal.
        /// </summary>
        public long BetAt(int index)
        {
            if (index < 0 || index > 22)
            {
                return 0;
            }
            return BillionaireMockConfig.TempBetLadder[index];
        }

        /// <summary>
        /// Opens a spin when none is open and hands out its next round otherwise.
        /// The wallet is debited once per spin, not per round.
        /// </summary>
        public BillionaireMockRound Request(int gameType, int betIndex, long betJQ)
        {
            // A refused request debits nothing and leaves the queue empty, so the next request
            // tries to open a spin again.
            if (_open.Count == 0)
            {
                var bet = BetAt(betIndex);
                if (bet <= 0 || bet != betJQ)
                {
                    Refused++;
                    return null;
                }
                if (gameType != 0)
                {
                    // The spin is opened anyway; the mismatch is only counted.
                    GameTypeMismatches++;
                }
                var debit = _wallet.TryDebit(WalletCurrency.Gold, bet, "billionaire spin bet");
                if (!debit.Ok)
                {
                    Refused++;
                    return null;
                }
                TotalDebited += bet;
                // If drawing fails, for example when a forced search runs out, the bet is refunded
                // and the total restored before the exception propagates. NextForce then stays
                // set.
                try
                {
                    _current = DrawSpin(bet);
                }
                catch
                {
                    _wallet.Credit(WalletCurrency.Gold, bet, "billionaire bet refund");
                    TotalDebited -= bet;
                    throw;
                }
                SelectedBetIndex = betIndex;
                History.Add(_current);
                // The force is cleared only after a plan was drawn.
                NextForce = null;
                foreach (var round in _current.Rounds)
                {
                    _open.Enqueue(round);
                }
            }
            else
            {
                // Mid-spin requests are only checked: a mismatch is counted and the next round is
                // handed out anyway.
                if (gameType != _open.Peek().Msg.GameType)
                {
                    GameTypeMismatches++;
                }
                if (betIndex != SelectedBetIndex || betJQ != BetAt(SelectedBetIndex))
                {
                    BetMismatches++;
                }
            }

            var round2 = _open.Dequeue();
            // Rounds with no credit, such as respin steps and free spins before the last, leave
            // the wallet untouched.
            if (round2.Credit > 0)
            {
                var label = round2.Kind == BillionaireRoundKind.FreeEnd ? "billionaire free game win" : "billionaire spin win";
                var credit = _wallet.Credit(WalletCurrency.Gold, round2.Credit, label);
                if (!credit.Ok)
                {
                    throw new InvalidOperationException("the wallet refused a credit of " + round2.Credit);
                }
                TotalCredited += round2.Credit;
            }
            LastRound = round2;
            return round2;
        }

        private BillionaireSpinPlan DrawSpin(long bet)
        {
            // A forced spin takes one draw from the server generator as its search seed. A random
            // spin draws its seed first and then lets the board source keep drawing from the same
            // generator.
            var force = NextForce;
            if (force != null)
            {
                return BillionaireForcedSpins.Find(force, bet, _rng.NextULong(), Config);
            }
            var randomSeed = (int)(_rng.NextULong() & 0x7FFFFFFF);
            return BillionaireSpinBuilder.Build(
                new BillionaireRandomBoards(_rng, Config), bet, randomSeed,
                Config.BigWinGrades, "random seed=" + Seed);
        }
    }

    /// <summary>
    /// One handed-out round: the message sent to the client plus the bookkeeping the server and the
    /// base-info notice read. NextPos and NextSize are the collector's position and size after a
    /// respin round; a trigger round leaves them 0.
    /// </summary>
    public sealed class BillionaireMockRound
    {
        public BillionaireRoundMsg Msg { get; set; }
        public BillionaireRoundKind Kind { get; set; }

        public int RoundNum { get; set; }
        public bool RandomWild { get; set; }
        public int RandomSeed { get; set; }
        public long Bet { get; set; }
        public long Credit { get; set; }
        public int Tier { get; set; }
        /// <summary>The collector total after this round.</summary>
        public int DiamondsTotal { get; set; }
        /// <summary>The respin win of the round's own baseInfo: respin-only.</summary>
        public long RespinWin { get; set; }
        public int NextPos { get; set; }
        public int NextSize { get; set; }
    }
}
