/*
 * Drives the client's lobby windows end to end through PlayerHost clicks and typing, against a
 * backend that each test starts with StandIn.StartAsync and disposes when it finishes. Each test
 * then checks what the windows show and what the backend's wallet, mails, bag and passwords hold.
 * Small static helpers wrap window lookups, button presses and frame stepping. Until is the wait
 * every step uses: it runs frames until a condition holds, then runs one extra frame. EnterLobby,
 * BankPasswordRow and SetBankPassword chain these helpers into paths that several tests share, so
 * their clicks must follow the order in which the windows open. The helpers read static client
 * state, such as WindowSystem.Current and CloneApp.Session.
 */
using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Account;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;
using Clone.Core.Olympus;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Clone.Runtime.Windows;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>The lobby jobs, from the lobby through the client's own windows, against the stand-in.</summary>
    public class LobbyJobTests
    {
        /// <summary>The text at that path inside the window.</summary>
        static string Text(string window, string path)
        {
            // Each lookup in the chain is unchecked. A wrong window name or path ends in an
            // exception, not in an assertion message.
            return WindowSystem.Current.Find(window).transform.Find(path).GetComponent<TMP_Text>().text;
        }

        static bool Showing(string window)
        {
            // Searches the whole window stack, not only the front window, so this is true for a
            // window that another window covers. Tests that need the top window compare against
            // PlayerHost.FrontWindow instead.
            return PlayerHost.WindowStack().Any(w => w.WindowName == window);
        }

        static void Click(string name)
        {
            // A false return from PlayerHost.Click fails the test with the button's name, so a
            // missing button never passes silently.
            Assert.True(PlayerHost.Click(name), "no button " + name);
        }

        /// <summary>Clicks the button of that name inside one list row (rows share their button names).</summary>
        static void ClickIn(Component row, string name)
        {
            // Single throws when the row has no button of that name or has more than one. The
            // click goes straight to onClick, bypassing PlayerHost's lookup by global name, so it
            // reaches the button in this row only.
            row.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.gameObject.name == name).onClick.Invoke();
        }

        static void Type(string name, string text)
        {
            // Fails the test with the field's name when PlayerHost.Type finds no input field of
            // that name.
            Assert.True(PlayerHost.Type(name, text), "no input field " + name);
        }

        /// <summary>Runs frames until the condition holds, and one more (a player sees a window before clicking in it).</summary>
        static bool Until(System.Func<bool> done)
        {
            // The outcome is taken from RunUntil before the extra frame, so that frame can't
            // change what is returned.
            bool ok = Client.RunUntil(done, 5);
            // The extra frame lets a window that just became visible finish its own frame before
            // the next click or typing reaches it.
            PlayerHost.Frame();
            return ok;
        }

        /// <summary>Enters the lobby and closes the new player's mail and the activity window the notice pops.</summary>
        static bool EnterLobby(StandIn s)
        {
            // Returns false at once if entering as a guest fails, so no close button is pressed.
            if (!Client.EnterLobbyAsGuest(s)) return false;
            // Both pop-ups are optional. When a window doesn't appear within Until's wait, nothing
            // is clicked and the next step runs anyway.
            if (Until(() => Showing("MailWindow"))) Click("BtnClose");
            if (Until(() => Showing("UIBottomActivityWindow"))) Click("BtnClose");
            // Only this last wait decides the result: the lobby counts as entered once
            // UISpinTextWindow is the front window.
            return Until(() => PlayerHost.FrontWindow == "UISpinTextWindow");
        }

        /// <summary>A PNG header of the given size: what the avatar checks read of a picture.</summary>
        static string PictureFile(int side)
        {
            // The side is cast to one byte and written in two places. Values from 0 to 255 keep
            // their size; larger ones wrap.
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
                0, 0, 0, (byte)side, 0, 0, 0, (byte)side, 8, 6, 0, 0, 0 };
            // Uses the same file name on every call, so each call overwrites the previous picture.
            string path = System.IO.Path.Combine(Application.persistentDataPath, "avatar.png");
            // The directory may not exist yet in a fresh player. CreateDirectory does nothing when
            // it already exists.
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllBytes(path, png);
            // Returns the path, not the bytes, because ChangeUserIconUpload.EncodeJpeg is given a
            // path.
            return path;
        }

        /// <summary>Whether that password passes the stand-in's withdrawal check.</summary>
        static bool BankPasswordIs(StandIn s, string pwd)
        {
            string key = PasswordCodec.MakeRandomKey(1700000000);
            // Builds the query the withdrawal route takes, with the encrypted password next to the
            // key it was encrypted with.
            var query = new System.Collections.Generic.Dictionary<string, string>
            {
                ["password"] = PasswordCodec.Encrypt(pwd, key),
                ["randomKey"] = key,
            };
            // Calls the backend's guard directly, bypassing the client. A null result counts as
            // accepted; any other result counts as refused.
            return s.Backend.BankPassword.WithdrawGuard(new HttpRequest("user/withdrawSafeJQ.do", query)) == null;
        }

        /// <summary>The bank's password button leads to the safe centre: its bank password row.</summary>
        static UISafeCenterItem BankPasswordRow()
        {
            // The safe centre is reached only through the bank. Each Until makes sure its window
            // is in front before the next click.
            Click("BtnBank");
            Assert.True(Until(() => PlayerHost.FrontWindow == "BankWindow"));
            Click("BtnSetPassword");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UISafeCenterWindow"));
            // Returns the row component itself. It stays usable while the safe centre stays open,
            // which lets SetBankPassword click the same row twice.
            return WindowSystem.Current.Find("UISafeCenterWindow").GetComponent<UISafeCenterWindow>().Items[ELoginType.DepositPassword];
        }

        /// <summary>
        /// From the bank's password button as a user does: the row asks for a phone first, which is bound with its SMS
        /// code; then the password is set by phone captcha. Back at the safe centre.
        /// </summary>
        static void SetBankPassword(string pwd)
        {
            // The row is fetched once and its bind button is pressed twice. The first press, with
            // no phone bound, leads to phone binding. The second press, with the phone bound,
            // leads to the captcha.
            UISafeCenterItem row = BankPasswordRow();
            ClickIn(row, "OnClickBind");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBindPhoneWindow"));
            Type("inputPhone", "1001234567");
            // The token is requested before it is typed, as a user would request it before
            // entering it.
            Click("OnPullTokenClick");
            // TempCaptcha is the code the bind endpoints accept in these tests.
            Type("inputToken", MockBindEndpoints.TempCaptcha);
            Click("OnSend");
            // A successful bind returns the player to the safe centre, and that is what makes the
            // second press below open the captcha window.
            Assert.True(Until(() => PlayerHost.FrontWindow == "UISafeCenterWindow"));

            ClickIn(row, "OnClickBind");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBankPwdCaptchaWindow"));
            // The captcha is sent before it is typed, which matches the order the window expects.
            Click("OnClickSend");
            Type("inputCaptcha", MockBankPasswordEndpoints.TempCaptcha);
            Click("OnClickConfirm");
            // A correct captcha leads on to the set-password window, where the password is typed
            // twice to match.
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBankSetPwdWindow"));
            Type("inputNewPassword", pwd);
            Type("inputNewPasswordAgain", pwd);
            Click("OnClickConfirm");
            // Once the password is saved, the player is back at the safe centre, and the row's
            // button below should have switched to Change.
            Assert.True(Until(() => PlayerHost.FrontWindow == "UISafeCenterWindow"));
            // The safe centre still open behind redraws the row.
            Assert.Equal(SafeCenterButton.Change, row.Button);
        }

        [Fact]
        public async Task EnteringTheLobbyShowsTheBalancesFromTheHallData()
        {
            await using var s = await StandIn.StartAsync();
            // Enters without EnterLobby, so the mail and activity pop-ups stay open. That is why
            // the checks below use Showing, not FrontWindow.
            Assert.True(Client.EnterLobbyAsGuest(s));

            Assert.True(Showing("LobbyWindow") && Showing("UIActivityWindow") && Showing("UISpinTextWindow"));
            // The gold check goes through the same GetDisplayJQ and formatting as the display,
            // with the session's GoldScale, so it holds for any scale. Diamonds are formatted
            // without scaling.
            long scale = CloneApp.Session.GoldScale;
            Assert.Equal(NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(s.Backend.Wallet.Gold, scale)), Text("LobbyWindow", "top/JQ/num"));
            Assert.Equal(NumberUtil.Number2stringWithDecimal(s.Backend.Wallet.Diamond), Text("LobbyWindow", "top/diamondGp/diamond/num"));
            // A guest's nickname is expected to be the prefix plus the session's user id.
            Assert.Equal("guest_" + CloneApp.Session.UserId, Text("LobbyWindow", "top/nickName"));
            // The Olympus tile shows the hall's jackpot.
            Assert.NotNull(WindowSystem.Current.Find("LobbyWindow").GetComponentInChildren<UIJackpot>(false));
            // The lobby's jackpot value must match the reward endpoints' seed, scaled the same way
            // gold is.
            Assert.Equal(NumberUtil.GetDisplayJQ(RewardEndpoints.JackpotSeed, scale), LobbyJackpotData.Display(CloneApp.Session));
        }

        [Fact]
        public async Task ABigWinAtTheOlympusTableIsToldOnTheMarquee()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            // The wait that follows expects this click to enter the Olympus game.
            Click("OnClick");
            // EnteredAt is read as negative until the game has been entered.
            Assert.True(Client.RunUntil(() => ZeusGame.Current != null && ZeusGame.Current.EnteredAt >= 0, 30));
            // The game server mock keeps one table per user id; this is the table for this
            // session's player.
            ZeusMockServer table = GameServers.Of(s).Table(CloneApp.Session.UserId);
            // NextForce is set before the spin so that the spin it forces is the one checked
            // below.
            table.NextForce = ZeusMockForceKind.BigWin;
            Click("BtnSpin");
            // Waits for a recorded round, a closed spin and the spin shown at the bottom, so the
            // win below is final.
            Assert.True(Client.RunUntil(() => table.History.Count > 0 && !table.SpinOpen && ZeusGame.Current.Bottom.SpinShown, 60));
            ZeusRoundInfo last = table.History[0].Last;
            // The expected win is AmountTested on the last round plus its scatter win.
            long win = ZeusBigWin.AmountTested(last.GameType, last.SpinWin, last.SpinMultiple, 0) + last.ScatterWin;

            // The chat server's notice plays on the marquee the player has at the table, its banner (138).
            string amount = NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(win, CloneApp.Session.GoldScale), 2);
            // ?. covers the window not existing yet, and == true turns that null into false, so
            // Until keeps waiting without throwing.
            Assert.True(Until(() => WindowSystem.Current.Find("UISimpleSpinTextWindow")?.GetComponent<UISimpleSpinTextWindow>().Shown.Any(t => t.Contains(amount)) == true));
        }

        [Fact]
        public async Task TheNoticeThatPopsOpensItsActivityOnEnteringTheLobby()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // Only the mail window is closed here, so the activity window that the notice opens
            // can be checked.
            if (Until(() => Showing("MailWindow"))) Click("BtnClose");

            Assert.True(Until(() => Showing("UIBottomActivityWindow")));
            var window = WindowSystem.Current.Find("UIBottomActivityWindow").GetComponent<UIBottomActivityWindow>();
            // Single requires that exactly one tab is selected.
            var selected = window.Tabs.Items.Select(t => t.GetComponent<ActivityToggle>()).Single(t => t.Selected);
            // The selected tab must be the activity named by the first notice of the current
            // scene.
            Assert.Equal((int)NoticeWindowData.GetNowSceneNoticeInfo()[0]["activityId"], selected.Id);
        }

        [Fact]
        public async Task TheNoticesOpenFromTheSettingsAndANoticeShowsItsPicture()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            Click("BtnSetting");
            Assert.True(Until(() => PlayerHost.FrontWindow == "SettingWindow"));
            Click("OnClickNotice");
            Assert.True(Until(() => PlayerHost.FrontWindow == "NoticeWindow"));

            var window = WindowSystem.Current.Find("NoticeWindow").GetComponent<NoticeWindow>();
            var rows = window.GetComponentsInChildren<NoticeWindowItem>();
            // The three rows must appear in this exact order.
            Assert.Equal(new[] { "حدث 1", "حدث 2", "حدث 3" }, rows.Select(r => r.transform.Find("textBtn").GetComponent<TMP_Text>().text));
            ClickIn(rows[1], "BtnSelect");
            // Selecting the second row must load the image URL of the second notice, so the row
            // order and the notice data's order have to agree.
            Assert.Equal((string)NoticeWindowData.GetNowSceneNoticeInfo()[1]["imgUrl"], window.LastImageUrl);
        }

        [Fact]
        public async Task TheActivityButtonListsTheHallsActivitiesAndATabShowsItsPage()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The result is ignored here. The close click and the next wait are what check that
            // the pop-up is gone.
            Until(() => Showing("UIBottomActivityWindow"));
            Click("BtnClose");
            Assert.True(Until(() => !Showing("UIBottomActivityWindow")));

            // Reopening from the activity button is what this test checks, not the pop-up shown on
            // entering.
            Click("BtnActivity");
            Assert.True(Until(() => Showing("UIBottomActivityWindow")));
            var window = WindowSystem.Current.Find("UIBottomActivityWindow").GetComponent<UIBottomActivityWindow>();
            var tabs = window.Tabs.Items.Select(t => t.GetComponent<ActivityToggle>()).ToList();
            Assert.Equal(new[] { "حدث 1", "حدث 2", "حدث 3" }, tabs.Select(t => t.Title));
            // Presses the third tab's own button directly, because every tab has a button of the
            // same kind.
            tabs[2].GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Until(() => tabs[2].Selected));
            // The page is matched to the tab by activity id, and Single requires exactly one page
            // for it.
            AcitivityDetailItem page = window.Content.Items.Select(p => p.GetComponent<AcitivityDetailItem>()).Single(p => p.ActivityId == tabs[2].Id);
            Assert.True(page.ImageShown);
        }

        [Fact]
        public async Task SettingsAreKeptInThePlayerPrefs()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            Click("BtnSetting");
            Assert.True(Until(() => PlayerHost.FrontWindow == "SettingWindow"));
            Click("OnMusicOff");
            Click("OnSoundOff");
            Click("OnHigh");
            Click("BtnClose");
            // Closing must be complete before PlayerPrefs is read.
            Assert.True(Until(() => PlayerHost.FrontWindow != "SettingWindow"));

            // Off is stored as the string "0". Quality is stored as an int.
            Assert.Equal("0", PlayerPrefs.GetString(PlayerSettingInfo.MusicKey));
            Assert.Equal("0", PlayerPrefs.GetString(PlayerSettingInfo.SoundKey));
            Assert.Equal(PlayerSettingInfo.QualityHigh, PlayerPrefs.GetInt(PlayerSettingInfo.QualityKey));

            // Shown again, the window reads them back.
            Click("BtnSetting");
            Assert.True(Until(() => PlayerHost.FrontWindow == "SettingWindow"));
            var settings = WindowSystem.Current.Find("SettingWindow").transform;
            // Each chosen button's "on" child must be active when the window opens again.
            foreach (string on in new[] { "musicBtns/OnMusicOff", "soundBtns/OnSoundOff", "qualityBtns/OnHigh" })
                Assert.True(settings.Find(on + "/on").gameObject.activeSelf, on);
            // The opposite music button must be off, so the window is not simply lighting every
            // option.
            Assert.False(settings.Find("musicBtns/OnMusicOn/on").gameObject.activeSelf);
        }

        [Fact]
        public async Task TheNameAndTheDeclarationAreEditedFromThePlayersOwnInfo()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));

            Click("BtnHead");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UserInfoWindow"));
            Click("BtnRename");
            Assert.True(Until(() => PlayerHost.FrontWindow == "EditUserNameWindow"));
            Type("inputContent", "Nadia");
            Click("BtnConfirm");
            // The rename shows in the lobby's nickname, so the lobby display updates after the
            // edit.
            Assert.True(Until(() => Text("LobbyWindow", "top/nickName") == "Nadia"));

            Click("BtnChangeDeclaration");
            Assert.True(Until(() => PlayerHost.FrontWindow == "EditDeclarationWindow"));
            Type("inputContent", "hello from the lobby");
            Click("BtnConfirm");
            Assert.True(Until(() => Text("UserInfoWindow", "root/Scale/infoPage/selfInfo/declaration/txtNormal") == "hello from the lobby"));

            // The server keeps both: the hall data read again carries them.
            Assert.True(CloneApp.RefreshLiveHall());
            Assert.Equal("Nadia", (string)CloneApp.Session.Hall["userData"]["userName"]);
            Assert.Equal("hello from the lobby", (string)CloneApp.Session.Hall["userData"]["declaration"]);
        }

        [Fact]
        public async Task AnUploadedAvatarIsKeptByTheServerAndShownInTheLobby()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            Click("BtnHead");
            Click("BtnChangeImg");
            Assert.True(Until(() => PlayerHost.FrontWindow == "ChangeUserIconWindow"));

            // This player has no file chooser (the picker cell is not offered), so the test does
            // what the cell does with a picked file: encode, upload, set the uploaded picture.
            byte[] jpeg = ChangeUserIconUpload.EncodeJpeg(PictureFile(64));
            AvatarUploadResult result = null;
            // CloneRunner.Run drives the upload, and the callback stores its result for the wait
            // below.
            CloneRunner.Run(ChangeUserIconUpload.Post(jpeg, r => result = r));
            // && short-circuits: if the wait fails, result may still be null, and result.Ok is
            // never read.
            Assert.True(Until(() => result != null) && result.Ok);
            UserProfileData.SendUpdateUserProfile(iconUrl: AvatarUpload.IconUrl(result.FileUrl, CloneApp.Clock.Now));

            var head = WindowSystem.Current.Find("LobbyWindow").transform.Find("top/BtnHead/myHead/imgAvatar").GetComponent<UnityEngine.UI.RawImage>();
            // A texture 64 wide shows the uploaded picture came back to the lobby, not some other
            // texture.
            Assert.True(Until(() => head.texture != null && head.texture.width == 64));
            // Setting the uploaded avatar costs AvatarSelfPrice diamonds from the starting
            // balance.
            Assert.Equal(MockStartBalance.StartDiamond - LobbyEndpoints.AvatarSelfPrice, s.Backend.Wallet.Diamond);
        }

        [Fact]
        public async Task AnotherPlayersInfoShowsTheirCard()
        {
            await using var s = await StandIn.StartAsync();
            // AddAccount returns the new player's id, which is used below to open their card and
            // check its id line.
            long other = s.Backend.AddAccount("omar77", "secret");
            Assert.True(EnterLobby(s));

            // The lobby's own windows lead here from rank rows, chat and the marquee; the test opens it as they do.
            Assert.True(UserInfoWindow.ShowUserInfoWindow(other));
            Assert.True(Until(() => Text("UserInfoWindow", "root/Scale/infoPage/otherInfo/txtNickName") == "omar77"));
            Assert.Equal("ID:" + other, Text("UserInfoWindow", "root/Scale/textId"));
            // Another player's card hides the section that belongs to the player's own info.
            Assert.False(WindowSystem.Current.Find("UserInfoWindow").transform.Find("root/Scale/infoPage/selfInfo").gameObject.activeSelf);
        }

        [Fact]
        public async Task GoldIsDepositedAndWithdrawnWithTheBankPasswordAndAWrongOneIsRefused()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            // Leaves the safe centre in front, so it is closed before the bank is opened again.
            SetBankPassword("246810");
            Click("BtnClose");
            // The balance is taken after the password is set, so it is the amount to be deposited.
            long gold = s.Backend.Wallet.Gold;

            Click("BtnBank");
            Assert.True(Until(() => PlayerHost.FrontWindow == "BankWindow"));
            Click("BtnDeposit");
            Assert.True(Until(() => PlayerHost.FrontWindow == "DepositAndWithdrawWindow"));
            // BtnMax puts the whole balance into the deposit. The next two checks expect the safe
            // to hold all of it and the wallet to hold nothing.
            Click("BtnMax");
            Click("BtnConfirm");
            Assert.True(Until(() => s.Backend.Wallet.SafeGold == gold));
            Assert.Equal(0, s.Backend.Wallet.Gold);
            // StartsWith allows the readout to carry more text after the number.
            Assert.True(Until(() => Text("BankWindow", "JQ").StartsWith(NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(gold, CloneApp.Session.GoldScale)))));
            Click("BtnClose");

            Click("BtnWithdraw");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBankInputPwdWindow"));
            // A wrong password must raise an alert and lead back to the password window.
            Type("inputPwd", "135790");
            Click("OnClickConfirm");
            Assert.True(Until(() => PlayerHost.FrontWindow == "AlertWindow"));
            Click("BtnOk");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBankInputPwdWindow"));

            Type("inputPwd", "246810");
            Click("OnClickConfirm");
            Assert.True(Until(() => PlayerHost.FrontWindow == "DepositAndWithdrawWindow"));
            // BtnSmall withdraws some amount. The only checks are that gold came back and that
            // nothing was lost in total.
            Click("BtnSmall");
            Click("BtnConfirm");
            Assert.True(Until(() => s.Backend.Wallet.Gold > 0));
            // Deposit and withdrawal only move gold between wallet and safe, so the total stays
            // equal to the starting amount.
            Assert.Equal(gold, s.Backend.Wallet.Gold + s.Backend.Wallet.SafeGold);
            // The client's wallet view must match the backend after the withdrawal.
            Assert.Equal(s.Backend.Wallet.Gold, CloneApp.WalletView.Gold);
        }

        [Fact]
        public async Task TheBankPasswordIsSetByPhoneCaptchaAndChanged()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            SetBankPassword("112233");
            // Checked against the backend guard, not the client's windows.
            Assert.True(BankPasswordIs(s, "112233"));

            // Opened again, the safe centre offers the change.
            Click("BtnClose");
            // With a password set, the same row now offers the change button.
            ClickIn(BankPasswordRow(), "OnClickChange");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UIBankChangePwdWindow"));
            Type("inputOldPassword", "112233");
            Type("inputNewPassword", "445566");
            Type("inputNewPasswordAgain", "445566");
            Click("OnClickConfirm");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UISafeCenterWindow"));
            // The new password must pass and the old one must now fail.
            Assert.True(BankPasswordIs(s, "445566"));
            Assert.False(BankPasswordIs(s, "112233"));
        }

        [Fact]
        public async Task ASkinIsBoughtWithDiamondsAndAnUnaffordableOneIsRefused()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(EnterLobby(s));
            Click("BtnShop");
            Assert.True(Until(() => PlayerHost.FrontWindow == "ShopWindow"));
            Click("BtnSkin");
            var skins = WindowSystem.Current.Find("ShopWindow").GetComponentInChildren<ShopSkin>();
            Assert.True(Until(() => skins.Shown.Count > 0));
            // Finds a shop item by prop id. Single fails on a missing id or a duplicate id.
            ShopSkinItem Skin(long propId) => skins.GetComponentsInChildren<ShopSkinItem>().Single(i => i.Info.PropId == propId);

            // This skin is expected to be refused: an alert with only an OK button, and no
            // purchase recorded.
            ClickIn(Skin(6007), "BtnBuy");
            Assert.True(Until(() => PlayerHost.FrontWindow == "AlertWindow"));
            Click("BtnOk");
            Assert.Equal(0, MgrShopSkinAward.Buys);

            ClickIn(Skin(4211), "BtnBuy");
            Assert.True(Until(() => PlayerHost.FrontWindow == "AlertWindow"));
            Click("BtnConfirm");
            // This skin's purchase must take 30 diamonds off the starting balance.
            Assert.True(Until(() => s.Backend.Wallet.Diamond == MockStartBalance.StartDiamond - 30));
            // The client's wallet view must follow the backend.
            Assert.True(Until(() => CloneApp.WalletView.Diamond == s.Backend.Wallet.Diamond));
            // The open shop's own readout follows the buy.
            Assert.Equal(NumberUtil.Number2stringWithDecimal(s.Backend.Wallet.Diamond), Text("ShopWindow", "playerDiamond/diamondNum/num"));
        }

        [Fact]
        public async Task AnEmptySkinListIsAskedForOnce()
        {
            await using var s = await StandIn.StartAsync();
            // The rows are cleared before entering the lobby, so the first skin list the client
            // requests is empty.
            var shop = MockShopSkinEndpoints.Register(s.Backend);
            shop.Rows.Clear();
            Assert.True(EnterLobby(s));
            Click("BtnShop");
            Assert.True(Until(() => PlayerHost.FrontWindow == "ShopWindow"));
            Click("BtnSkin");
            // The condition is never true, so this only runs frames until RunUntil's limit, giving
            // the client time to ask again if it would.
            Client.RunUntil(() => false, 1);
            // Exactly one request: an empty list must not cause the client to request it again.
            Assert.Equal(1, shop.ConfigCalls);
        }

        [Fact]
        public async Task APropInTheBagIsPutToUse()
        {
            await using var s = await StandIn.StartAsync();
            // Added before entering the lobby, so the bag loads with this prop.
            MockBagEndpoints.Add(s.Backend, 4211);
            Assert.True(EnterLobby(s));
            Click("BtnHead");
            Assert.True(Until(() => PlayerHost.FrontWindow == "UserInfoWindow"));
            Click("bagToggle");
            var bag = WindowSystem.Current.Find("UserInfoWindow").GetComponentInChildren<BagWindow>();
            Assert.True(Until(() => bag.Grid.Count > 0));

            // Bag items are named by prop id.
            ClickIn(bag.Grid.Items.Single(i => i.name == "4211").GetComponent<BagItem>(), "OnClickBtn");
            Click("OnClickBtnUse");
            Assert.True(Until(() => BagWindowData.GetPropInfoByPropId(4211).isUsed == 1));
            // 4200 must not be in use after 4211 is used.
            Assert.Equal(0, BagWindowData.GetPropInfoByPropId(4200).isUsed);
            Assert.True(CloneApp.RefreshLiveHall());
            // The in-use list is read from hall data refreshed from the server.
            var inUse = CloneApp.Session.Hall["userData"]["propUsingList"].Select(t => (long)t);
            Assert.Contains(4211L, inUse);
            Assert.DoesNotContain(4200L, inUse);

            // The prop taken off shows no in-use state left from the one just used.
            TMP_Text state = bag.GetComponentsInChildren<TMP_Text>(true).Single(t => t.name == "txtState");
            Assert.Equal("正在使用", state.text);
            ClickIn(bag.Grid.Items.Single(i => i.name == "4200").GetComponent<BagItem>(), "OnClickBtn");
            // Selecting 4200 must clear the state text left over from 4211.
            Assert.Equal("", state.text);
        }

        [Fact]
        public async Task ANewPlayersMailIsReadClaimedIntoWhatItNamesAndDeleted()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // Taken before any claim, so each increase below is measured against these values.
            long gold = s.Backend.Wallet.Gold, diamonds = s.Backend.Wallet.Diamond;

            // The welcome mail lights the mail button and pops the mail window on entering the lobby.
            Assert.True(WindowSystem.Current.Find("LobbyWindow").transform.Find("BottomNavBar/HLayout/HLayout/BtnMail/redDot/dot").gameObject.activeSelf);
            Assert.True(Until(() => PlayerHost.FrontWindow == "MailWindow"));
            CloneListView List(string name) => WindowSystem.Current.Find("MailWindow").transform.Find(name).GetComponent<CloneListView>();
            // Rows are matched by the start of their text. Single fails when a prefix matches no
            // row or more than one.
            MailWindowItem Row(CloneListView list, string content) => list.Items.Select(i => i.GetComponent<MailWindowItem>())
                .Single(i => i.transform.Find("contextText").GetComponent<TMP_Text>().text.StartsWith(content));

            // The player tab's head frame goes to the bag.
            Assert.True(Until(() => List("mailOSA").Count == 1));
            ClickIn(Row(List("mailOSA"), "A head frame"), "BtnGetAward");
            // Claiming the head frame must put it in the bag on the backend.
            Assert.True(Until(() => MockBagEndpoints.Owns(s.Backend, LobbyEndpoints.WelcomeHeadFrame)));
            Assert.True(Until(() => PlayerHost.FrontWindow == "GetAwardWindow"));
            // The award window is closed before switching to the system tab.
            Click("OnClickBtnGet");

            // The system tab: a notice read, the welcome gift claimed alone, the tickets with the rest.
            Click("BtnSystemMail");
            CloneListView system = List("systemMailOSA");
            // The system tab must list three mails.
            Assert.True(Until(() => system.Count == 3));
            ClickIn(Row(system, "Keep your password"), "ClickOpenInfo");
            // Opening the mail must mark it read on the backend.
            Assert.True(Until(() => s.Backend.Mails.Single(m => m.Content.StartsWith("Keep your password")).Read));
            Assert.StartsWith("Keep your password", Text("MailWindow", "mailDetail/contextTxt"));
            // The detail view is closed, returning to the list before the next claim.
            Click("BtnClose");

            ClickIn(Row(system, "Welcome!"), "BtnGetAward");
            // Claiming the welcome mail alone must add its gold and its diamonds.
            Assert.True(Until(() => s.Backend.Wallet.Gold == gold + LobbyEndpoints.WelcomeGold));
            Assert.Equal(diamonds + LobbyEndpoints.WelcomeDiamonds, s.Backend.Wallet.Diamond);
            Assert.True(Until(() => CloneApp.WalletView.Gold == gold + LobbyEndpoints.WelcomeGold));
            // Receiving the rest must deliver the tickets.
            Click("BtnReceiveAll");
            Assert.True(Until(() => s.Backend.Redeem.PhoneCardNum == LobbyEndpoints.WelcomeTickets));

            Click("BtnClearAll");
            // Clearing everything must empty the list and show the no-mail view.
            Assert.True(Until(() => system.Count == 0));
            Assert.True(WindowSystem.Current.Find("MailWindow").transform.Find("noMail").gameObject.activeSelf);
        }

    }
}
