using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Billionaire;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// A deterministic stand-in for the Olympus game server.
    ///
    /// A spin is drawn whole when it opens: a board of new cells, then a tumble after every round
    /// that wins, until a round wins nothing. Its rounds are handed out one per request, in order.
    /// A main spin is debited once, up front, and credited its win times the multiplier orbs plus
    /// the scatter win when its last round goes out; four scatters on the last board open the free
    /// game, whose spins cost nothing, gather the orbs into the free game's multiplier and each
    /// credit what they add to the free total when their last round goes out. Scatters pay only
    /// when they open or extend the free game, as the client counts them.
    /// </summary>
    public sealed class ZeusMockServer
    {
        public const int TempFreeSpins = 15;
        public const int TempRetriggerSpins = 5;

        /// <summary>
        /// The chance a new cell is a scatter, and that it is a multiplier orb; every other cell is
        /// one of the nine pay symbols, each as likely as the next.
        /// </summary>
        public const double TempScatterRate = 0.012;
        public const double TempOrbRate = 0.004;
        public const double TempFreeOrbRate = 0.008;

        public static readonly int[] TempOrbMultipliers = { 2, 3, 4, 5, 6, 8, 10, 12, 15, 20, 25, 50, 100, 250, 500 };
        public static readonly double[] TempOrbWeights = { 20, 18, 15, 12, 10, 8, 6, 4, 3, 2, 1.5, 0.8, 0.4, 0.2, 0.1 };

        /// <summary>The upper bound on spins drawn when searching for a forced outcome.</summary>
        public const int ForceSearchLimit = 100000;

        private readonly FakeWallet _wallet;
        private readonly BillionaireMockRng _rng;
        private readonly Queue<ZeusRoundInfo> _open = new Queue<ZeusRoundInfo>();

        public ZeusMockServer(FakeWallet wallet, ulong seed, ZeusBetConfig config = null)
        {
            _wallet = wallet ?? throw new ArgumentNullException("wallet");
            _rng = new BillionaireMockRng(seed);
            Config = config ?? ZeusBetConfig.TempMockLadder();
            PayTable = ZeusPayTable.ClientDefault();
            SelectedBetIndex = new ZeusBetState(Config).BetIndex;
        }

        public FakeWallet Wallet { get { return _wallet; } }
        public ZeusBetConfig Config { get; }
        public ZeusPayTable PayTable { get; }

        /// <summary>The outcome forced on the next main spin drawn; cleared once a spin is drawn.</summary>
        public ZeusMockForceKind NextForce { get; set; }

        /// <summary>The bet the last main spin was placed at; free spins play it too.</summary>
        public int SelectedBetIndex { get; private set; }

        // The free game's state as the spins settled so far leave it.
        public int FreeTimes { get; private set; }
        public int FreeTotalRound { get; private set; }
        public long FreeTotalWin { get; private set; }
        public int FreeGameMultiple { get; private set; }

        public bool SpinOpen { get { return _open.Count > 0; } }

        /// <summary>The game type the next request should carry: the open spin's, else free while free spins remain.</summary>
        public int NextGameType
        {
            get { return _open.Count > 0 ? _open.Peek().GameType : FreeTimes > 0 ? ZeusWinRule.FreeGame : ZeusWinRule.MainGame; }
        }

        public List<ZeusScriptedSpin> History { get; } = new List<ZeusScriptedSpin>();
        public ZeusRoundInfo LastRound { get; private set; }
        public int Refused { get; private set; }
        public long TotalDebited { get; private set; }
        public long TotalCredited { get; private set; }

        /// <summary>The total bet of a rung: lines times unit bet times bet per reel.</summary>
        public long TotalBetAt(int betIndex)
        {
            return Config.LineNum * Config.BetScopes[betIndex] * Config.BetPerReel[betIndex];
        }

        /// <summary>
        /// Opens a spin when none is open and hands out its next round otherwise. A main spin whose
        /// rung is off the ladder, whose unit bet is not the rung's, or that the wallet cannot pay,
        /// is refused with null.
        /// </summary>
        public ZeusRoundInfo Request(int betIndex, long unitBet)
        {
            if (_open.Count == 0)
            {
                bool free = FreeTimes > 0;
                long bet = 0;
                if (!free)
                {
                    if (betIndex < Config.MinBetIndex || betIndex > Config.MaxBetIndex
                        || Config.BetScopes[betIndex] <= 0 || Config.BetScopes[betIndex] != unitBet)
                    {
                        Refused++;
                        return null;
                    }
                    bet = TotalBetAt(betIndex);
                    if (!_wallet.TryDebit(WalletCurrency.Gold, bet, "zeus spin bet").Ok)
                    {
                        Refused++;
                        return null;
                    }
                    TotalDebited += bet;
                    SelectedBetIndex = betIndex;
                }
                ZeusScriptedSpin spin;
                try
                {
                    spin = Deal(free ? ZeusWinRule.FreeGame : ZeusWinRule.MainGame);
                }
                catch
                {
                    // No spin is paid without rounds.
                    if (bet > 0)
                    {
                        _wallet.Credit(WalletCurrency.Gold, bet, "zeus bet refund");
                        TotalDebited -= bet;
                    }
                    throw;
                }
                // A force applies to one main spin; free spins leave it for the next one.
                if (!free) NextForce = ZeusMockForceKind.None;
                History.Add(spin);
                foreach (ZeusRoundInfo r in spin.Rounds) _open.Enqueue(r);
            }

            ZeusRoundInfo round = _open.Dequeue();
            if (_open.Count == 0)
            {
                // The spin settles: a free spin credits what it adds to the free total, and the free
                // game takes on the state the spin leaves.
                long credit = round.GameType == ZeusWinRule.MainGame
                    ? ZeusBigWin.AmountTested(round.GameType, round.SpinWin, round.SpinMultiple, 0) + round.ScatterWin
                    : round.FreeTotalWin - FreeTotalWin;
                if (credit > 0)
                {
                    if (!_wallet.Credit(WalletCurrency.Gold, credit, round.GameType == ZeusWinRule.MainGame ? "zeus spin win" : "zeus free game win").Ok)
                        throw new InvalidOperationException("the wallet refused a credit of " + credit);
                    TotalCredited += credit;
                }
                Follow(round);
            }
            LastRound = round;
            return round;
        }

        /// <summary>
        /// The sit-down's base info: the bet config, the free game as its settled spins leave it
        /// and, while a spin is open, the last round dealt, which the client continues from; else
        /// an empty board.
        /// </summary>
        public ZeusBaseInfoNotice BaseInfoNotice()
        {
            int[] grades = Config.BigWinGrades;
            var info = new SlotBaseInfo(new[] { grades[0], grades[1], grades[2] }, NextGameType,
                Config.BetScopes[SelectedBetIndex], Config.BetPerReel[SelectedBetIndex], Config.LineNum,
                FreeTotalRound, FreeTotalWin, FreeTimes, Config.AutoSpinTimes, Config.BetPerReel, Config.BetScopes,
                Config.MaxBetIndex, Config.MinBetIndex, grades[3]);
            if (SpinOpen)
                return new ZeusBaseInfoNotice(info, LastRound.Board, LastRound.RoundNum, LastRound.RoundWin, LastRound.RoundMultiple,
                    LastRound.SpinWin, LastRound.SpinMultiple, LastRound.FreeGameMultiple, null);
            return new ZeusBaseInfoNotice(info, ZeusBaseInfoNotice.EmptyBoard(), 0, 0, 0, 0, 0, FreeGameMultiple, null);
        }

        /// <summary>The 0xA013 rows of the pay table: the scatter at 3, 4 and 5, then ids 3-11 at 8, 10 and 12.</summary>
        public int[][] ItemInfos()
        {
            var rows = new int[10][];
            rows[0] = new[] { (int)PayTable.ScatterPrize(3), (int)PayTable.ScatterPrize(4), (int)PayTable.ScatterPrize(5) };
            for (int id = ZeusSymbol.FirstPaySymbol; id <= ZeusSymbol.LastPaySymbol; id++)
                rows[id - 2] = new[] { (int)PayTable.ItemPrize(id, 8), (int)PayTable.ItemPrize(id, 10), (int)PayTable.ItemPrize(id, 12) };
            return rows;
        }

        /// <summary>
        /// One spin at the selected bet; a main spin under a force is redrawn until it carries the
        /// forced outcome.
        /// </summary>
        private ZeusScriptedSpin Deal(int gameType)
        {
            if (gameType == ZeusWinRule.FreeGame || NextForce == ZeusMockForceKind.None) return Draw(gameType);
            long bet = TotalBetAt(SelectedBetIndex);
            for (int attempt = 0; attempt < ForceSearchLimit; attempt++)
            {
                ZeusScriptedSpin spin = Draw(gameType);
                ZeusRoundInfo last = spin.Last;
                bool hit = NextForce == ZeusMockForceKind.FreeSpins ? last.FreeTimes > 0
                    : NextForce == ZeusMockForceKind.ThreeScatters ? last.Board.ScatterCount() == 3
                    : ZeusBigWin.Classify(ZeusBigWin.AmountTested(0, last.SpinWin, last.SpinMultiple, 0), bet, Config.BigWinGrades) != ZeusBigWinTier.None;
                if (hit) return spin;
            }
            throw new InvalidOperationException("no spin with the forced outcome " + NextForce + " in " + ForceSearchLimit + " draws");
        }

        /// <summary>
        /// One spin drawn from the free game state as it stands; the last round carries the state
        /// the spin leaves.
        /// </summary>
        private ZeusScriptedSpin Draw(int gameType)
        {
            long unitBet = Config.BetScopes[SelectedBetIndex];
            bool free = gameType == ZeusWinRule.FreeGame;
            // A free spin is counted off as it starts.
            int freeTimes = free ? FreeTimes - 1 : 0;
            int freeTotalRound = free ? FreeTotalRound : 0;
            long freeTotalWin = free ? FreeTotalWin : 0;
            int freeMultiple = free ? FreeGameMultiple : 0;

            var symbols = new int[ZeusBoard.Cells];
            var multipliers = new int[ZeusBoard.Cells];
            for (int i = 0; i < ZeusBoard.Cells; i++)
            {
                KeyValuePair<int, int> cell = NewCell(free);
                symbols[i] = cell.Key;
                multipliers[i] = cell.Value;
            }
            var board = new ZeusBoard(symbols, multipliers);
            var rounds = new List<ZeusRoundInfo>();
            long spinWin = 0;
            while (true)
            {
                ZeusPrizeResult prize = ZeusWinRule.Parse(board, PayTable);
                long roundWin = prize.ItemPrizeSum * unitBet;
                spinWin += roundWin;
                // Orbs never win, so they stay on the board through the tumbles and their sum is
                // the spin's multiplier.
                int orbs = board.MultiplierSum();
                var round = new ZeusRoundInfo
                {
                    GameType = gameType,
                    Board = board,
                    RoundNum = rounds.Count,
                    RoundWin = roundWin,
                    RoundMultiple = orbs,
                    SpinWin = spinWin,
                    SpinMultiple = orbs,
                    FreeTimes = freeTimes,
                    FreeTotalRound = freeTotalRound,
                    FreeTotalWin = freeTotalWin,
                    FreeGameMultiple = freeMultiple,
                };
                rounds.Add(round);
                if (roundWin > 0)
                {
                    board = ZeusTumble.Refill(board, prize.PosFlagsCopy(), (col, slot) => NewCell(free));
                    continue;
                }

                // The last round: scatters that open or extend the free game pay, and a free
                // spin's win joins the free total at the free game's multiplier.
                bool trigger = ZeusWinRule.IsFreeGameTrigger(board, gameType);
                round.ScatterWin = trigger ? PayTable.ScatterPrize(board.ScatterCount()) * unitBet : 0;
                if (free)
                {
                    if (spinWin > 0 && orbs > 0) round.FreeGameMultiple += orbs;
                    round.FreeTotalWin += ZeusBigWin.AmountTested(gameType, spinWin, orbs, round.FreeGameMultiple) + round.ScatterWin;
                    if (trigger)
                    {
                        round.FreeTimes += TempRetriggerSpins;
                        round.FreeTotalRound += TempRetriggerSpins;
                    }
                }
                else if (trigger)
                {
                    round.FreeTimes = TempFreeSpins;
                    round.FreeTotalRound = TempFreeSpins;
                }
                return new ZeusScriptedSpin(rounds);
            }
        }

        /// <summary>Takes on the free game state a settled spin leaves; an ended free game is cleared.</summary>
        private void Follow(ZeusRoundInfo last)
        {
            FreeTimes = last.FreeTimes;
            bool over = FreeTimes == 0;
            FreeTotalRound = over ? 0 : last.FreeTotalRound;
            FreeTotalWin = over ? 0 : last.FreeTotalWin;
            FreeGameMultiple = over ? 0 : last.FreeGameMultiple;
        }

        /// <summary>A cell for a new board or a tumble: a scatter, a multiplier orb, or a pay symbol.</summary>
        private KeyValuePair<int, int> NewCell(bool free)
        {
            double roll = _rng.NextDouble();
            if (roll < TempScatterRate) return new KeyValuePair<int, int>(ZeusSymbol.Scatter, 0);
            if (roll < TempScatterRate + (free ? TempFreeOrbRate : TempOrbRate))
                return new KeyValuePair<int, int>(ZeusSymbol.Bonus, TempOrbMultipliers[_rng.Pick(TempOrbWeights)]);
            return new KeyValuePair<int, int>(ZeusSymbol.FirstPaySymbol + _rng.NextInt(ZeusSymbol.LastPaySymbol - ZeusSymbol.FirstPaySymbol + 1), 0);
        }
    }
}
