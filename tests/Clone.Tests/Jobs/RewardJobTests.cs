using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Olympus;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Clone.Runtime.Slot;
using Clone.Runtime.Windows;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>The lobby's give, redeem, rank and reward jobs, from the lobby against the stand-in.</summary>
    public class RewardJobTests
    {
        // ---- helpers -------------------------------------------------------------------

        static void Settle()
        {
            // The condition is never true, so this always runs the client for the full 0.3
            // seconds. Replies and UI updates that are already queued land before the next step
            // reads the screen.
            Client.RunUntil(() => false, 0.3f);
        }

        /// <summary>Clicks a lobby entry and waits for the window it opens.</summary>
        static void FromLobby(string button, string window)
        {
            // The lobby must be up first. The click is the polled condition, so it is retried each
            // tick until a button of that name exists and takes the click, then it is not
            // repeated.
            Assert.True(Client.RunUntil(() => PlayerHost.WindowStack().Any(w => w.WindowName == "LobbyWindow"), 5), "no lobby window");
            Assert.True(Client.RunUntil(() => PlayerHost.Click(button), 5), "no button " + button);
            Assert.True(Client.RunUntil(() => PlayerHost.WindowStack().Any(w => w.WindowName == window), 5), window + " did not open");
            Settle();
        }

        /// <summary>
        /// Returns the result instead of asserting, so the caller decides. It settles either way,
        /// so a window that just came to the front has its content loaded.
        /// </summary>
        static bool Front(string window)
        {
            bool front = Client.RunUntil(() => PlayerHost.FrontWindow == window, 5);
            Settle();
            return front;
        }

        /// <summary>
        /// One attempt with no waiting: the button must already be present, which is why callers
        /// wait with Front or RunUntil before this.
        /// </summary>
        static void Click(string button)
        {
            Assert.True(PlayerHost.Click(button), "no button " + button);
            Settle();
        }

        /// <summary>
        /// No settle here. The click that follows reads the field's text.
        /// </summary>
        static void Type(string field, string text)
        {
            Assert.True(PlayerHost.Type(field, text), "no input field " + field);
        }

        /// <summary>The button of that name under the named object (list rows repeat their names).</summary>
        static void ClickIn(string parent, string button)
        {
            // Only active objects count, so hidden copies of a row are skipped. FindObjectsOfType
            // gives no defined order, so the parent name must be unique among active objects.
            GameObject row = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => g.name == parent && g.activeInHierarchy);
            Assert.NotNull(row);
            Button b = row.GetComponentsInChildren<Button>().FirstOrDefault(x => x.gameObject.name == button);
            Assert.NotNull(b);
            b.onClick.Invoke();
            Settle();
        }

        /// <summary>
        /// An empty array when the window is not open, so pollers can use Any or Length without a
        /// null check. Inactive children are left out.
        /// </summary>
        static T[] Showing<T>(string window) where T : Component
        {
            WindowHost host = WindowSystem.Current.Find(window);
            return host == null ? new T[0] : host.GetComponentsInChildren<T>(false);
        }

        static string Text(string window, string name)
        {
            // Polls until the text exists, settles, then searches again, because the settle can
            // still change the text.
            Assert.True(Client.RunUntil(() => Showing<TMP_Text>(window).Any(t => t.gameObject.name == name), 3), "no text " + name);
            Settle();
            return Showing<TMP_Text>(window).First(t => t.gameObject.name == name).text;
        }

        // ---- gold give -------------------------------------------------------------------

        /// <summary>From the lobby: finds the player by id and gives the most the setup window allows.</summary>
        static void GiveMaxTo(long friend)
        {
            // Ends on the confirm click without waiting for the debit; callers poll the balance
            // themselves.
            FromLobby("OnGoldGive", "UIGoldGiveWindow");
            Type("idInput", friend.ToString());
            Click("BtnSearch");
            // The row for this uid must be listed before the give window can open for that player.
            Assert.True(Client.RunUntil(() => Showing<UIGoldGiveToPlayerItem>("UIGoldGiveWindow").Any(r => r.Uid == friend), 5));
            Click("BtnOpenGiveWindow");
            Assert.True(Front("UIGoldGiveSetupWindow"));
            // The first test expects Max to equal the day limit, and the second expects it to
            // equal everything above the kept gold.
            Click("BtnMax");
            Click("BtnGive");
            Assert.True(Front("UIGoldGiveConfirmWindow"));
            Click("BtnGive");
        }

        [Fact]
        public async Task GoldGiveMovesTheGiversGoldToTheReceiversOwnBalanceAndRefusesOverTheDayLimit()
        {
            await using var s = await StandIn.StartAsync();
            long friend = s.Backend.AddAccount("friend01", "secret99");
            Assert.True(Client.EnterLobbyAsGuest(s));
            long before = CloneApp.WalletView.Gold;

            GiveMaxTo(friend);
            // The level-0 day maximum. A fresh guest can give all of it, so both sides must show
            // exactly this much debited.
            long day = RewardEndpoints.GiveLevelDayMax[0];
            Assert.True(Client.RunUntil(() => CloneApp.WalletView.Gold == before - day, 5), "gold " + CloneApp.WalletView.Gold);
            // The client view is polled first because it updates only after the reply. The server
            // wallet must then agree.
            Assert.Equal(before - day, s.Backend.Wallet.Gold);

            // The day's limit is used up: the next give is refused before anything is sent.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "UIGoldGiveWindow", 5));
            Click("BtnOpenGiveWindow");
            Assert.True(Front("AlertWindow"));
            // The refusal leaves the server balance untouched.
            Assert.Equal(before - day, s.Backend.Wallet.Gold);

            Click("BtnOk");
            Click("BtnGiveHistory");
            Assert.True(Front("UIGoldGiveHistoryWindow"));
            // One entry for the one give. Deleting it must empty the list.
            Assert.Single(Showing<UIGoldGiveHistoryItem>("UIGoldGiveHistoryWindow"));
            Click("BtnDelete");
            Assert.True(Client.RunUntil(() => Showing<UIGoldGiveHistoryItem>("UIGoldGiveHistoryWindow").Length == 0, 5));

            // The receiver logs in on another device and holds the gold, less the tax.
            Client.Boot(s.ClientArgs);
            // A fresh boot against the same backend. The account button is polled because the
            // login screen takes time to appear.
            Assert.True(Client.RunUntil(() => PlayerHost.Click("BtnAccount"), 10));
            Assert.True(Front("UIAccountLoginWindow"));
            Type("inputAccount", "friend01");
            Type("inputPwd", "secret99");
            Click("OnClickConfirm");
            // A session can exist before the wallet view is filled, so the test waits for gold
            // above zero.
            Assert.True(Client.RunUntil(() => CloneApp.Session != null && CloneApp.Session.UserId == friend && CloneApp.WalletView.Gold > 0, 20));
            // Tax is taken by integer division from what arrives. With a day limit of 100,000 and
            // a 5 percent tax, the receiver ends with the start gold plus 95,000.
            Assert.Equal(MockStartBalance.TempStartGold + day - day * RewardEndpoints.GiveTaxPercent / 100, CloneApp.WalletView.Gold);
        }

        [Fact]
        public async Task GoldGiveTakesAllAboveTheKeptGoldFromALowBalance()
        {
            await using var s = await StandIn.StartAsync();
            long friend = s.Backend.AddAccount("friend01", "secret99");
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The balance holds the kept gold and two of the least gives: below twice the kept gold.
            s.Backend.Wallet.TryDebit(WalletCurrency.Gold, s.Backend.Wallet.Gold - RewardEndpoints.GiveKeepGold - 2 * RewardEndpoints.GiveSingleMin, "spent");
            // Without this reload the client would still hold the old balance and compute Max from
            // it.
            Assert.True(CloneApp.RefreshLiveHall());

            GiveMaxTo(friend);
            // The server wallet is polled because the client view may lag.
            Assert.True(Client.RunUntil(() => s.Backend.Wallet.Gold == RewardEndpoints.GiveKeepGold, 5), "gold " + s.Backend.Wallet.Gold);
        }

        [Fact]
        public async Task ASearchAfterAFailedOneFindsItsOwnPlayer()
        {
            await using var s = await StandIn.StartAsync();
            long friend = s.Backend.AddAccount("friend", "secret");
            Assert.True(Client.EnterLobbyAsGuest(s));

            FromLobby("OnGoldGive", "UIGoldGiveWindow");
            Type("idInput", "999999999");
            Click("BtnSearch");
            Assert.True(Front("AlertWindow"));
            Click("BtnOk");
            // The second search must show its own player and not be blocked by the failed first
            // one, whose alert was dismissed.
            Type("idInput", friend.ToString());
            Click("BtnSearch");
            Assert.True(Client.RunUntil(() => Showing<UIGoldGiveToPlayerItem>("UIGoldGiveWindow").Any(r => r.Uid == friend), 5));
        }

        // ---- redeem lists ------------------------------------------------------------------

        [Fact]
        public async Task RedeemListsTheOperatorsItemsAndSendsTheCaptcha()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The welcome mail's redeem tickets, claimed; the client reads them at the next login.
            Assert.True(Front("MailWindow"));
            Click("BtnSystemMail");
            Assert.True(Client.RunUntil(() => Showing<MailWindowItem>("MailWindow").Length == 3, 5));
            Click("BtnReceiveAll");
            Assert.True(Client.RunUntil(() => s.Backend.Redeem.PhoneCardNum == LobbyEndpoints.WelcomeTickets, 5));
            Client.BootAgain(s.ClientArgs);
            // The scene and the session are both awaited, since the lobby scene can load before
            // the session is set.
            Clone.Runtime.Login.LoginFlow.GuestLogin();
            Assert.True(Client.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == SceneFlow.Lobby && CloneApp.Session != null, 20));

            FromLobby("OnRedeem", "UIRedeemWindow");
            // One toggle per operator. The first tab's rows show three items of operator 28 and
            // two rows carrying 0.
            Assert.True(Client.RunUntil(() => Showing<UIRedeemToggle>("UIRedeemWindow").Length == 3, 5));
            UIRedeem[] rows = Showing<UIRedeem>("UIRedeemWindow");
            Assert.Equal(new[] { 28, 28, 28, 0, 0 }, rows.Select(r => r.Data.GetOperatorId()).ToArray());

            // Every toggle's button is named OnClick, so the click is scoped to the second
            // toggle's object.
            ClickIn("UIRedeemToggle2", "OnClick");
            rows = Showing<UIRedeem>("UIRedeemWindow");
            Assert.Equal(29, rows[0].Data.GetOperatorId());

            Click("OnClick");
            Assert.True(Front("UIRedeemRequestWindow"));
            Type("inputPhone", "01012345678");
            Click("OnPullTokenClick");
            // Requesting the code starts the countdown at once.
            Assert.True(Showing<UICountDown>("UIRedeemRequestWindow").Single().IsCounting);
        }

        // ---- exchange code ---------------------------------------------------------------------

        [Fact]
        public async Task ExchangeCodePaysOnceAndRefusesAUsedCode()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            long before = CloneApp.WalletView.Gold;
            // The payout is read from the backend's own code table, so the test follows whatever
            // value it holds.
            long pays = RewardEndpoints.Of(s.Backend).ExchangeCodes["WELCOME50K"];

            FromLobby("BtnSetting", "SettingWindow");
            Click("OnExchange");
            Assert.True(Front("ExchangeCodeWindow"));
            Type("inputCode", "WELCOME50K");
            Click("btnConfirm");
            Assert.True(Front("GetAwardWindow"));
            // The server credits at confirm, before the award is dismissed. The client view shows
            // the gold only after the award is collected.
            Assert.Equal(before + pays, s.Backend.Wallet.Gold);
            Click("OnClickBtnGet");
            Assert.True(Client.RunUntil(() => CloneApp.WalletView.Gold == before + pays, 5));

            // A second use of the same code raises an alert and pays nothing.
            Assert.True(Front("ExchangeCodeWindow"));
            Type("inputCode", "WELCOME50K");
            Click("btnConfirm");
            Assert.True(Front("AlertWindow"));
            Assert.Equal(before + pays, s.Backend.Wallet.Gold);
        }

        // ---- ranks ---------------------------------------------------------------------------

        [Fact]
        public async Task EachRankTabShowsItsBoard()
        {
            await using var s = await StandIn.StartAsync();
            long friend = s.Backend.AddAccount("friend", "secret");
            // Progress of 2,000 and one big win by the friend set up the boards. The expected
            // counts below follow from these two settings and the two accounts.
            s.Backend.ActivityWindows.CzProgress = 2_000;
            RewardEndpoints.Of(s.Backend).AddBigWin(2101, friend, 5_000_000, false);
            Assert.True(Client.EnterLobbyAsGuest(s));

            FromLobby("BtnGoldRank", "UIRankWindow");
            Assert.Equal(2, Rows<UIRankPageGold, UINewRankWindowGoldItem>());
            Click("TabCZ");
            Assert.Equal(2, Rows<UIRankPageCZ, UINewRankWindowCZItem>());
            Click("TabGive");
            Assert.Equal(0, Rows<UIRankPageGive, UINewRankWindowGiveItem>());
            Click("TabBGame");
            Assert.Equal(1, Rows<UIRankPageBGameScore, UINewRankWindowGoldItem>());
            Click("TabLucky");
            Assert.Equal("friend", Text("UIRankWindow", "userName"));
        }

        /// <summary>The rows of the showing rank page: its list and its top three.</summary>
        static int Rows<TPage, TItem>() where TPage : UIRankPageBase where TItem : RankItemBase
        {
            // Exactly one page of this type may be showing, so switching tabs must have hidden the
            // previous one.
            TPage page = Showing<TPage>("UIRankWindow").Single();
            // The board came back: the page left its wait view.
            Assert.False(LuaHost.Of(page).Go("waitObj").activeSelf);
            // The player's own row is left out, and so are rows with no user id, so unfilled
            // top-three slots add nothing.
            return page.GetComponentsInChildren<TItem>(false).Count(r => r.gameObject.name != "myInfoItem" && r.rowUserId != 0);
        }

        // ---- play VIP ---------------------------------------------------------------------------

        [Fact]
        public async Task PlayVipPaysTheLevelAwardReachedByBettingAndTheDailyRewardOnce()
        {
            await using var s = await StandIn.StartAsync();
            // The daily reward is computed from yesterday's play: 1,000,000 × 100 / 10,000 =
            // 10,000 gold.
            RewardEndpoints.Of(s.Backend).YesterdayPlay = 1_000_000;
            ZeusGame game = OlympusJobTests.Enter(s);
            ZeusMockServer table = OlympusJobTests.TableOf(s);

            // One spin at the default bet reaches level 1; the game server pushes the experience.
            OlympusJobTests.Spin(game, table);
            // The experience gained equals the total bet at the selected index.
            long bet = table.TotalBetAt(table.SelectedBetIndex);
            Assert.Equal(bet, s.Backend.PlayVipExp);
            // Experience is kept per account: a second account still has none.
            Assert.Equal(0, s.Backend.PlayVipExpOf(s.Backend.AddAccount("other01", "secret99")));
            Assert.True(Client.RunUntil(() => PlayVipData.Exp == bet, 5));
            // Taken after the spin, so the bet and its win do not enter the award sums.
            long before = s.Backend.Wallet.Gold;
            Assert.True(PlayerHost.Click("BtnExit"));
            Assert.True(Client.RunUntil(() => SceneManager.GetActiveScene().name == SceneFlow.Lobby, 20));

            // Level 1 is reached and its award not taken: back in the lobby, the VIP window pops
            // and claims it at once.
            Assert.True(Front("GetAwardWindow"));
            // The VIP window stays open beneath the award window.
            Assert.Contains("UIPlayVipWindow", PlayerHost.WindowStack().Select(w => w.WindowName));
            Click("OnClickBtnGet");
            Assert.Single(s.Backend.ActivityWindows.VipLevelsAwarded);
            long levels = s.Backend.Wallet.Gold - before;
            Assert.Equal(MockActivityWindowEndpoints.TempVipLevelAwardGoldPerLevel, levels);

            // This BtnGet is the daily reward.
            Click("BtnGet");
            Assert.True(Front("GetAwardWindow"));
            Assert.Equal(before + levels + 1_000_000 * 100 / 10_000, s.Backend.Wallet.Gold);
            Click("OnClickBtnGet");
            // After the claim the button is gone, so the daily reward pays only once.
            Assert.False(PlayerHost.Click("BtnGet"));
        }

        // ---- customer service, live URL -------------------------------------------------------

        [Fact]
        public async Task PrivateCustomerServiceShowsTheSignedQr()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The guest has reached VIP level 5: the lobby offers the private customer service from his next login.
            using (s.Backend.AsUser(CloneApp.Session.UserId)) s.Backend.PlayVipExp = MockReferenceAccount.PlayVipExp;
            // The offer is read at login, so the client boots again after the experience is
            // raised.
            Client.BootAgain(s.ClientArgs);
            Clone.Runtime.Login.LoginFlow.GuestLogin();
            Assert.True(Client.RunUntil(() => SceneManager.GetActiveScene().name == SceneFlow.Lobby && CloneApp.Session != null, 30));

            FromLobby("OnPrivateCustomerService", "UIPrivateCustomerServiceWindow");
            UIPrivateCustomerServicePc pc = Showing<UIPrivateCustomerServicePc>("UIPrivateCustomerServiceWindow").Single();
            // The QR link must carry the backend's sign.
            Assert.Contains("sign=" + MockActivityWindowEndpoints.TempPrivateSign, pc.LastQrUrl);
        }

        [Fact]
        public async Task LiveUrlSubmitPutsTheStreamOnAirAndOffline()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            var rewards = RewardEndpoints.Of(s.Backend);

            FromLobby("BtnSetting", "SettingWindow");
            Click("OnLiveUrl");
            Assert.True(Front("UILiveURLSubmit"));
            Type("inputContent", "https://live.example/stream");
            Click("SendUrlClick");
            // The server keeps live URLs keyed by user id. Going offline removes the entry.
            Assert.Equal("https://live.example/stream", rewards.LiveUrls[CloneApp.Session.UserId]);
            Click("OfflineLiveClick");
            Assert.Empty(rewards.LiveUrls);
        }

        // ---- daily rewards --------------------------------------------------------------------

        [Fact]
        public async Task DailyRewardClaimsTodaysStepOnce()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            long before = s.Backend.Wallet.Gold;

            FromLobby("GoAward", "DailyRewardsWindow");
            Click("BtnClaim");
            Assert.True(Front("GetAwardWindow"));
            // A new guest is paid the first step of the ladder.
            Assert.Equal(before + RewardEndpoints.DailyLadder[0], s.Backend.Wallet.Gold);
            Assert.True(DailyRewardsData.Model.State.ClaimedToday);
        }

        // ---- supreme gift ----------------------------------------------------------------------

        [Fact]
        public async Task SupremeGiftPaysAReachedLevelGift()
        {
            await using var s = await StandIn.StartAsync();
            // Progress exactly at the first threshold reaches the first level's gift.
            s.Backend.ActivityWindows.CzProgress = MockActivityWindowEndpoints.TempPayProgress[0];
            Assert.True(Client.EnterLobbyAsGuest(s));
            long before = s.Backend.Wallet.Gold;

            FromLobby("OnSupremeGift", "UISupremeGiftWindow");
            Click("BtnGet");
            Assert.True(Front("GetAwardWindow"));
            Assert.Equal(before + MockActivityWindowEndpoints.TempLevelRebate[0], s.Backend.Wallet.Gold);
        }

        // ---- invite bind -----------------------------------------------------------------------

        [Fact]
        public async Task InviteBindTakesTheInviterOnce()
        {
            await using var s = await StandIn.StartAsync();
            long inviter = s.Backend.AddAccount("inviter", "secret");
            Assert.True(Client.EnterLobbyAsGuest(s));
            long before = s.Backend.Wallet.Gold;

            FromLobby("OnBindPresent", "UIBindPresentWindow");
            Type("inputId", inviter.ToString());
            Click("BtnBind");
            // Once bound, the client no longer offers binding. The gain in gold is checked, not
            // its amount.
            Assert.False(InviteCenter.Get().CanBindInvite());
            Assert.True(before < s.Backend.Wallet.Gold);

            FromLobby("OnFriendInvite", "UIInviteWindow");
            Assert.Equal(CloneApp.Session.UserId.ToString(), Text("UIInviteWindow", "textUserId"));
        }

        // ---- official-login award --------------------------------------------------------------

        [Fact]
        public async Task OfficialLoginAwardPopsOnEntryAndPaysOnce()
        {
            await using var s = await StandIn.StartAsync();
            RewardEndpoints.Of(s.Backend).OfficialLoginAwardOpen = true;
            // Read before entry, so entering itself must leave the balance unchanged for the final
            // sum to hold.
            long before = s.Backend.Wallet.Gold;
            Assert.True(Client.EnterLobbyAsGuest(s));

            Assert.True(Front("UIGuideAwardWindow"));
            Click("BtnReceive");
            Assert.True(Front("GetAwardWindow"));
            Assert.Equal(before + RewardEndpoints.OfficialAwardGold, s.Backend.Wallet.Gold);
            // The flag is cleared, so the award does not pop again.
            Assert.False(GuidePopData.IsShowOfficialLoginAward);
        }

        // ---- partner GPS upload -------------------------------------------------------------------

        [Fact]
        public async Task PartnerLocationUploadSendsTheDevicesFix()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            PlayerHost.Gps.Set(30.04, 31.23, 20);

            FromLobby("OnUploadInternetCafeGPS", "UIUploadInternetCafeGPSWindow");
            Type("inputID", MockActivityWindowEndpoints.TempPartnerUserId.ToString());
            Click("BtnGet");
            Click("BtnSubmit");
            // Exactly one upload, sent as the partner id and the three values joined by "|".
            Assert.Equal(new[] { MockActivityWindowEndpoints.TempPartnerUserId + "|30.04|31.23|20" }, s.Backend.ActivityWindows.PartnerUploads);
        }

        // ---- relief ------------------------------------------------------------------------------

        [Fact]
        public async Task ReliefIsOfferedToABrokePlayerAtTheTableAndPaysIntoTheBalance()
        {
            await using var s = await StandIn.StartAsync();
            // The player lost everything.
            ZeusGame game = OlympusJobTests.Enter(s, () =>
                Assert.True(s.Backend.Wallet.TryDebit(WalletCurrency.Gold, s.Backend.Wallet.Gold, "test").Ok));
            Assert.Equal(0, game.JQ);

            // A spin the balance can't pay offers relief: the game server opens the relief window.
            Assert.True(PlayerHost.Click("BtnSpin"));
            Assert.True(Front("ReliefWindow"));
            Click("OnClickBtnReceive");
            Assert.True(Front("GetAwardWindow"));
            Assert.Equal(RewardEndpoints.ReliefGold, s.Backend.Wallet.Gold);
            Click("OnClickBtnGet");
            // The table's balance must catch up with the server after the award, not stay at zero.
            Assert.True(Client.RunUntil(() => game.JQ == s.Backend.Wallet.Gold, 10), "table " + game.JQ + ", server " + s.Backend.Wallet.Gold);
        }
    }
}
