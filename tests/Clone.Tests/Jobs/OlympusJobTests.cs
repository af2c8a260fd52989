using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Numbers;
using Clone.Core.Net.Olympus;
using Clone.Core.Olympus;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Olympus;
using Clone.Runtime.Slot;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>The Olympus slot jobs, against the stand-in's Center and game server.</summary>
    public class OlympusJobTests
    {
        /// <summary>Logs in as a guest and enters Olympus by the lobby tile (after inLobby, if given); the game once seated.</summary>
        internal static ZeusGame Enter(StandIn s, System.Action inLobby = null)
        {
            Assert.True(Client.EnterLobbyAsGuest(s), "the lobby was not reached");
            inLobby?.Invoke();
            // The notice the lobby pops up on entry is closed first, then the Olympus tile is clicked.
            if (Client.RunUntil(() => Showing("UIBottomActivityWindow"), 5))
            {
                Assert.True(PlayerHost.Click("BtnClose"));
                Assert.True(Client.RunUntil(() => !Showing("UIBottomActivityWindow"), 5));
            }
            Assert.True(PlayerHost.Click("OnClick"));
            // A current game alone is not enough; it counts as seated only once EnteredAt is set
            // to zero or more.
            Assert.True(Client.RunUntil(() => ZeusGame.Current != null && ZeusGame.Current.EnteredAt >= 0, 30),
                "the table was not reached: " + string.Join(" | ", CloneApp.Log.TakeLast(8)));
            return ZeusGame.Current;
        }

        [Fact]
        public async Task EnterReachesTheSeatedTableWithTheBaseInfo()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);

            Assert.Equal(SceneFlow.Olympus, SceneManager.GetActiveScene().name);
            Assert.True(game.Plug.IsOpen);
            Assert.Equal(1, game.TableId);
            Assert.True(game.Inited);
            ZeusMockServer table = TableOf(s);
            Assert.Equal(table.TotalBetAt(table.SelectedBetIndex), game.Info.TotalBet);
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
            // The shown gold is waited for because the top bar updates after the balance does.
            Assert.True(Client.RunUntil(() => game.Top.ShownGold == game.DisplayJQ(s.Backend.Wallet.Gold), 5));
        }

        [Fact]
        public async Task ASpinDebitsTheBetAndCreditsTheRoundsWinAndTheShownBalanceFollows()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            long won = 0;
            // Spins until one wins, each settled against the wallet as it goes.
            while (won == 0 && table.History.Count < 20)
            {
                long before = s.Backend.Wallet.Gold, bet = game.Info.TotalBet;
                Spin(game, table);
                ZeusGameInfo round = game.Info;
                // The win is spinWin times spinMultiple, with a multiple of 0 counted as 1, plus
                // scatterWin. For example, 200 with multiple 0 and scatter 50 gives 250, and with
                // multiple 3 it gives 650.
                won = round.spinWin * (round.spinMultiple > 0 ? round.spinMultiple : 1) + round.scatterWin;
                // Each spin has to settle exactly as the old gold minus the bet plus this round's
                // win, so a missed or doubled debit shows up on the spin that caused it.
                Assert.Equal(before - bet + won, s.Backend.Wallet.Gold);
                Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
            }
            Assert.True(won > 0);
            Assert.True(Client.RunUntil(() => game.Top.ShownGold == game.DisplayJQ(game.JQ), 5));
        }

        [Fact]
        public async Task ThreeScattersThatOpenNoFreeGameLeaveTheTableAndTheServerEqual()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            table.NextForce = ZeusMockForceKind.ThreeScatters;
            Spin(game, table);

            // Entering spins nothing, so the forced spin is the first entry.
            Assert.Equal(3, table.History[0].Last.Board.ScatterCount());
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
            Assert.True(Client.RunUntil(() => game.Top.ShownGold == game.DisplayJQ(s.Backend.Wallet.Gold), 5));
        }

        [Fact]
        public async Task BetChangeStepsAlongTheLadderWrapsAtItsEndsAndTheServerTakesIt()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            ZeusBetConfig ladder = table.Config;

            for (int i = game.Info.Bet.BetIndex; i > ladder.MinBetIndex; i--) Assert.True(PlayerHost.Click("BtnReduce"));
            Assert.Equal(table.TotalBetAt(ladder.MinBetIndex), game.Info.TotalBet);
            // One more reduce at the bottom of the ladder wraps to the top.
            PlayerHost.Click("BtnReduce");
            Assert.Equal(ladder.MaxBetIndex, game.Info.Bet.BetIndex);
            Assert.Equal(NumberUtil.GetCommaString(game.DisplayJQ(table.TotalBetAt(ladder.MaxBetIndex))), Text(game.Bottom, "m_textBetNum"));
            // At the top, add wraps back to the bottom.
            PlayerHost.Click("BtnAdd");
            Assert.Equal(ladder.MinBetIndex, game.Info.Bet.BetIndex);

            Spin(game, table);
            Assert.Equal(0, table.Refused);
            // Entering does not spin, so the total debited is just this one spin at the lowest
            // bet.
            Assert.Equal(table.TotalBetAt(ladder.MinBetIndex), table.TotalDebited);
        }

        [Fact]
        public async Task AutoSpinFromTheLongPressMenuRunsItsCountAndStops()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);

            // Holding spin for 0.6 seconds opens the auto-spin menu instead of spinning once.
            Assert.True(PlayerHost.Press("BtnSpin", 0.6f));
            Assert.True(game.Bottom.AutoSpinMenuShown);
            Assert.True(PlayerHost.Click("BtnAutoSpinC"));
            // The test expects this button to pick the first configured count.
            int count = table.Config.AutoSpinTimes[0];
            Assert.True(Client.RunUntil(() => table.History.Count >= count && !table.SpinOpen && game.Bottom.SpinShown, 600));
            // A predicate that is never true just runs the client for three more seconds. The
            // exact count below then proves no extra auto spin started.
            Client.RunUntil(() => false, 3);

            Assert.Equal(count, table.History.Count);
            Assert.Equal(0, game.Info.iAutoSpinTimes);
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
        }

        [Fact]
        public async Task AFreeGameTriggerPlaysItsFreeRoundsAndCollectsTheirWin()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            PlayFreeGame(game, table);

            ZeusRoundInfo last = table.History[table.History.Count - 1].Last;
            // The first history entry is the triggering base spin, so the free rounds are every
            // entry after it.
            Assert.Equal(last.FreeTotalRound, table.History.Count - 1);
            Assert.All(table.History.Skip(1), spin => Assert.Equal(ZeusWinRule.FreeGame, spin.GameType));
            Assert.Equal(1, game.Effect.FreeIntrosShown);
            Assert.Equal(1, game.Effect.FreeOutrosShown);
            Assert.True(game.Main.transform.Find("m_objMainGameTypeUI").gameObject.activeSelf);
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
        }

        [Fact]
        public async Task ABigWinIsClassifiedAndShownWithItsAmount()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            table.NextForce = ZeusMockForceKind.BigWin;

            Assert.True(PlayerHost.Click("BtnSpin"));
            SlotNewBigWin screen = game.Effect.BigWin.NewBigWin;
            Assert.True(Client.RunUntil(() => screen.Current != null, 60));
            ZeusRoundInfo last = table.History[0].Last;
            // The amount is rebuilt from the round the table recorded, so the screen is checked
            // against the server's numbers.
            long win = ZeusBigWin.AmountTested(last.GameType, last.SpinWin, last.SpinMultiple, 0);
            Assert.Equal(game.DisplayJQ(win), screen.Current.ShownAmount);
            Assert.Equal(ZeusBigWin.Classify(win, game.Info.TotalBet, table.Config.BigWinGrades), game.Effect.LastBigWinTier);
            // The forced round must reach a real tier; otherwise the comparison above could pass
            // on None.
            Assert.NotEqual(ZeusBigWinTier.None, game.Effect.LastBigWinTier);

            // The amount rolls up, stays three seconds and the screen closes itself.
            Assert.True(Client.RunUntil(() => screen.Current == null && game.Bottom.SpinShown, 30));
            Assert.Equal(1, game.Effect.BigWinsShown);
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
        }

        [Fact]
        public async Task LeavingReturnsToTheLobbyWithTheBalanceRefreshed()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            Spin(game, TableOf(s));

            Assert.True(PlayerHost.Click("BtnExit"));
            Assert.True(Client.RunUntil(() => SceneManager.GetActiveScene().name == SceneFlow.Lobby, 20));
            Assert.Null(ZeusGame.Current);
            // The lobby refreshes the hall data on the way in; its answer lands a little later.
            Assert.True(Client.RunUntil(() => CloneApp.WalletView.Gold == s.Backend.Wallet.Gold, 5));
        }

        [Fact]
        public async Task ADroppedConnectionReconnectsIntoTheTable()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);

            Assert.Equal(1, GameServers.Of(s).DropGameLines());
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "AlertWindow", 30));
            Assert.True(PlayerHost.Click("BtnOk"));
            // Two sit-downs means one on entry and one sent by the reconnect.
            Assert.True(Client.RunUntil(() => game.Plug.IsOpen && ((ZeusLivePlug)game.Plug).SitDownsSent == 2, 30));
            // The table's answers to the sit-down land before the next spin.
            Client.RunUntil(() => false, 2);

            // The same game instance is still current, so the reconnect kept the table rather than
            // entering it again.
            Assert.Same(game, ZeusGame.Current);
            Spin(game, table);
            Assert.Equal(s.Backend.Wallet.Gold, game.JQ);
        }

        [Fact]
        public async Task LoggingInAgainDuringAFreeGameGoesStraightBackToItsOpenRound()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            table.NextForce = ZeusMockForceKind.FreeSpins;
            Assert.True(PlayerHost.Click("BtnSpin"));
            // Left in the middle of a free spin's tumbles, with free wins already credited.
            Assert.True(Client.RunUntil(() => table.FreeTotalWin > 0 && table.SpinOpen, 600));

            // The client is started again on the same device and the guest logs in again.
            Client.BootAgain(s.ClientArgs);
            Clone.Runtime.Login.LoginFlow.GuestLogin();
            Assert.True(Client.RunUntil(() => ZeusGame.Current != null && ZeusGame.Current.EnteredAt >= 0, 30));
            // A login that lands back at the table during open tumbles has to raise the
            // unfinished-tumble alert.
            Assert.Equal(ZeusGame.TumbleUnfinishedKey, ZeusGame.Current.ContinueAlertKey);
            // The free total won so far is held back from the balance until the free game ends.
            Assert.Equal(s.Backend.Wallet.Gold - table.FreeTotalWin, ZeusGame.Current.JQ);
            Assert.True(PlayerHost.Click("BtnOk"));
            // The long wait covers every remaining free spin and its tumbles.
            Assert.True(Client.RunUntil(() => table.FreeTimes == 0 && !table.SpinOpen && ZeusGame.Current.Bottom.SpinShown, 900));

            Assert.Equal(table.History[table.History.Count - 1].Last.FreeTotalRound, table.History.Count - 1);
            Assert.Equal(s.Backend.Wallet.Gold, ZeusGame.Current.JQ);
        }

        [Fact]
        public async Task AReplayRecordPlaysBackItsRoundsAndReturnsToTheTable()
        {
            await using var s = await StandIn.StartAsync();
            ZeusGame game = Enter(s);
            ZeusMockServer table = TableOf(s);
            PlayFreeGame(game, table);
            long gold = s.Backend.Wallet.Gold;

            // The table's win rank: the day's lucky winners list the free game with its replay.
            Assert.True(PlayerHost.Click("BtnRank"));
            Assert.True(Client.RunUntil(() => Showing("UISlotWinRankWindow"), 5));
            Assert.True(PlayerHost.Click("tgDayLucky"));
            Assert.True(Client.RunUntil(() => PlayerHost.Click("BtnReplay"), 10));
            Assert.True(Client.RunUntil(() => ZeusGame.Current != null && ZeusGame.Current != game, 30));
            ZeusGame replay = ZeusGame.Current;
            long shown = replay.JQ;
            Assert.True(Client.RunUntil(() => replay.Effect != null && replay.Effect.FreeOutrosShown == 1, 900),
                "the replay did not play out: " + string.Join(" | ", CloneApp.Log.TakeLast(6)));

            Assert.True(Showing("UIBigAwardReplayWindow"));
            ZeusReplayMsgCache cache = GameReplayFlow.Current.Cache;
            // The cache holds one more message than the rounds recorded across all spins.
            Assert.Equal(1 + table.History.Sum(spin => spin.Rounds.Count), cache.Count);
            // Every cached message has to have been played.
            Assert.Equal(cache.Count, cache.Played);
            Assert.Equal(table.History[table.History.Count - 1].Last.FreeTotalWin, replay.Info.iFreeTotalWin);

            // Played out, the replay leaves to the table it was started from; it moved no balance.
            Assert.True(Client.RunUntil(() => ZeusGame.Current != null && ZeusGame.Current != replay && ZeusGame.Current.EnteredAt >= 0, 60),
                "the replay did not end: " + string.Join(" | ", CloneApp.Log.TakeLast(6)));
            Assert.False(Showing("UIBigAwardReplayWindow"));
            // The replay's value stays where it started, because a replay moves no balance.
            Assert.Equal(shown, replay.JQ);
            Assert.Equal(gold, s.Backend.Wallet.Gold);
            Assert.True(Client.RunUntil(() => ZeusGame.Current.Top.ShownGold == ZeusGame.Current.DisplayJQ(gold), 5));

            // A fresh run that has not been at the table plays it from the lobby's lucky page.
            Client.BootAgain(s.ClientArgs);
            Clone.Runtime.Login.LoginFlow.GuestLogin();
            Assert.True(Client.RunUntil(() => SceneManager.GetActiveScene().name == SceneFlow.Lobby && CloneApp.Session != null, 20));
            Assert.True(PlayerHost.Click("BtnGoldRank"));
            Assert.True(Client.RunUntil(() => Showing("UIRankWindow"), 5));
            Assert.True(Client.RunUntil(() => PlayerHost.Click("TabLucky"), 5));
            Assert.True(Client.RunUntil(() => PlayerHost.Click("BtnReplay"), 10));
            // Played above 1 shows that playback began from the lobby. On failure, the message
            // reports the replay flow's last refusal.
            Assert.True(Client.RunUntil(() => GameReplayFlow.Current?.Cache?.Played > 1, 30), "refused: " + GameReplayFlow.LastRefusal);
        }

        /// <summary>Forces a free game on the next spin, clicks spin and plays the free game to its end.</summary>
        static void PlayFreeGame(ZeusGame game, ZeusMockServer table)
        {
            table.NextForce = ZeusMockForceKind.FreeSpins;
            Assert.True(PlayerHost.Click("BtnSpin"));
            // History.Count above 1 is required because a single base spin already ends with
            // FreeTimes at 0 and no spin open. It proves free spins followed the trigger.
            Assert.True(Client.RunUntil(() => table.History.Count > 1 && table.FreeTimes == 0 && !table.SpinOpen && game.Bottom.SpinShown, 900),
                "the free game did not end: " + string.Join(" | ", CloneApp.Log.TakeLast(6)));
        }

        static bool Showing(string window)
        {
            return PlayerHost.WindowStack().Any(w => w.WindowName == window);
        }

        static string Text(Component panel, string name)
        {
            return panel.transform.Find(name).GetComponent<TMP_Text>().text;
        }

        internal static ZeusMockServer TableOf(StandIn s)
        {
            return GameServers.Of(s).Table(CloneApp.Session.UserId);
        }

        /// <summary>Clicks spin and plays the spin out, every round of it.</summary>
        internal static void Spin(ZeusGame game, ZeusMockServer table)
        {
            // The count is taken before the click so the wait is for a new history entry.
            int spins = table.History.Count;
            Assert.True(PlayerHost.Click("BtnSpin"));
            // Settled means the table recorded the spin, has no spin open, and the spin button is
            // shown again.
            Assert.True(Client.RunUntil(() => table.History.Count > spins && !table.SpinOpen && game.Bottom.SpinShown, 60),
                "the spin did not settle: " + string.Join(" | ", CloneApp.Log.TakeLast(6)));
        }
    }
}
