using System.Threading.Tasks;
using Clone.Core.App.Account;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Login;
using Clone.Runtime.Windows;
using Clone.Stubs.GameServer;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>
    /// The entry and account jobs, each from the login window or the lobby by the player's
    /// clicks and typing, against the stand-in in-process.
    /// </summary>
    public class EntryJobTests
    {
        /// <summary>
        /// Seconds per wait; RunUntil stops only once this much has passed both on the clock and in
        /// frames, so on a slow machine one wait can take longer than 30 real seconds.
        /// </summary>
        const float Wait = 30;

        /// <summary>Clicks the button as soon as it shows.</summary>
        static void Click(string button)
        {
            // PlayerHost.Click is retried every frame until it succeeds, so a button that shows
            // only after a window opens or a reply arrives is still found.
            Assert.True(Client.RunUntil(() => PlayerHost.Click(button), Wait), "no button " + button);
        }

        static void Type(string field, string text)
        {
            // Not retried: the field must already exist, which is why every caller first waits for
            // the window that holds it.
            Assert.True(PlayerHost.Type(field, text), "no input field " + field);
        }

        static void WaitFor(string window)
        {
            // The failure message names the window that is in front instead.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == window, Wait), window + " did not come, front: " + PlayerHost.FrontWindow);
        }

        static bool InLobby()
        {
            // Both must hold: the Lobby scene together with a session on CloneApp.
            return SceneManager.GetActiveScene().name == SceneFlow.Lobby && CloneApp.Session != null;
        }

        static void WaitForLobby()
        {
            // The message carries the alert's text, so a server refusal shows in the test output
            // instead of a bare timeout.
            Assert.True(Client.RunUntil(InLobby, Wait), "the lobby was not reached: " + AlertText());
        }

        /// <summary>The text of the alert showing, or null.</summary>
        static string AlertText()
        {
            // Only the front window is read, so an alert hidden behind another window counts as no
            // alert.
            if (PlayerHost.FrontWindow != "AlertWindow") return null;
            // The AlertWindow's LuaHost gives the TMP_Text bound to it as txtContent.
            return LuaHost.Of(WindowSystem.Current.Find("AlertWindow")).Obj<TMP_Text>("txtContent").text;
        }

        static void WaitForAlert(string text)
        {
            // An exact match: the whole alert text must equal the expected one.
            Assert.True(Client.RunUntil(() => AlertText() == text, Wait), "alert '" + text + "' did not come; front " + PlayerHost.FrontWindow + ": " + AlertText());
        }

        static void WaitForTips(string text)
        {
            // The tips window's RTLTextMeshPro is matched on OriginalText, and the failure message
            // reports Toast.LastText.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "TipsWindow"
                && LuaHost.Of(WindowSystem.Current.Find("TipsWindow")).Obj<RTLTextMeshPro>("txtContent").OriginalText == text, Wait),
                "tips '" + text + "' did not come: " + Toast.LastText);
        }

        /// <summary>Clicks the button of that name inside one row of a list.</summary>
        static void ClickIn(GameObject row, string button)
        {
            // Inactive children are skipped; the first button of that name has its onClick invoked
            // directly, without the active and interactable checks that Button.OnPointerClick
            // makes.
            foreach (Button b in row.GetComponentsInChildren<Button>(false))
            {
                if (b.gameObject.name != button) continue;
                b.onClick.Invoke();
                return;
            }
            // Assert.Fail throws, ending the test here.
            Assert.Fail("no button " + button + " in " + row.name);
        }

        /// <summary>The safe centre from the lobby's settings; the row of one bind type.</summary>
        static GameObject SafeCenterRow(int bindType)
        {
            // Needs the lobby, where the bottom bar's settings button is.
            OpenSettings();
            Click("OnClickSafeCenter");
            WaitFor("UISafeCenterWindow");
            return Row(bindType);
        }

        /// <summary>The row of one bind type in the safe centre showing.</summary>
        static GameObject Row(int bindType)
        {
            // Items is indexed by the bind type itself, ELoginType.PhoneNum or ELoginType.Account
            // for example.
            return WindowSystem.Current.Find("UISafeCenterWindow").GetComponent<UISafeCenterWindow>().Items[bindType].gameObject;
        }

        /// <summary>The phone row's bind: the number, its SMS code (the stand-in's), confirm; back at the safe centre.</summary>
        static void BindPhone(string phone)
        {
            ClickIn(SafeCenterRow(ELoginType.PhoneNum), "OnClickBind");
            WaitFor("UIBindPhoneWindow");
            Type("inputPhone", phone);
            Click("OnPullTokenClick");
            Type("inputToken", "123456");
            Click("OnSend");
            // Back at the safe centre, which stays open for the caller's next click.
            WaitFor("UISafeCenterWindow");
        }

        /// <summary>The settings window, from the lobby's bottom bar.</summary>
        static void OpenSettings()
        {
            Click("BtnSetting");
            WaitFor("SettingWindow");
        }

        /// <summary>A new guest in the lobby.</summary>
        static void GuestToLobby(StandIn s)
        {
            Client.Boot(s.ClientArgs);
            Click("BtnGuest");
            WaitForLobby();
        }

        /// <summary>An account logged in up to the lobby, its phone bound in the safe centre, which stays open.</summary>
        static long EnterLobbyWithPhone(StandIn s, string phone)
        {
            // The account is made straight in the backend before the client boots; its id comes
            // back for later checks.
            long id = s.Backend.AddAccount("player01", "secret99");
            LogInAccount(s, "player01", "secret99");
            WaitForLobby();
            BindPhone(phone);
            return id;
        }

        /// <summary>A registered account, logged in from the account window on a new device.</summary>
        static void LogInAccount(StandIn s, string account, string pwd)
        {
            // Boot gives a new device, so nothing saved earlier helps; this does not wait, leaving
            // the caller to wait for the lobby or an alert.
            Client.Boot(s.ClientArgs);
            Click("BtnAccount");
            WaitFor("UIAccountLoginWindow");
            Type("inputAccount", account);
            Type("inputPwd", pwd);
            Click("OnClickConfirm");
        }

        [Fact]
        public async Task LoginWindowShowsTheContactLinkAndOpensCustomerService()
        {
            await using var s = await StandIn.StartAsync();
            Client.Boot(s.ClientArgs);
            Click("BtnContactUs");
            Assert.Equal("https://localhost:" + s.Https.Port + "/page/contactUs", LoginWindowPc.LastOpenedUrl);
            Click("OnClickPrivacyTxt");
            Assert.Equal("https://localhost:" + s.Https.Port + "/page/privacy", LoginWindowPc.LastOpenedUrl);
            Click("BtnCustomer");
            WaitFor("UICustomerServiceWindow");
        }

        [Fact]
        public async Task GuestLoginMakesAGuestAndTheSavedPairLogsItInAgain()
        {
            await using var s = await StandIn.StartAsync();
            Client.Boot(s.ClientArgs);
            Click("BtnGuest");
            WaitForLobby();
            long guest = CloneApp.Session.UserId;
            // The client's wallet shows the backend's gold and its clock has synced with the
            // server.
            Assert.Equal(s.Backend.Wallet.Gold, CloneApp.WalletView.Gold);
            Assert.True(CloneApp.Clock.IsSynced);

            // BootAgain keeps the device's saved data, so the second guest login reuses the saved
            // pair and gives the same user id.
            Client.BootAgain(s.ClientArgs);
            Click("BtnGuest");
            WaitForLobby();
            Assert.Equal(guest, CloneApp.Session.UserId);
        }

        [Fact]
        public async Task RegisteredAccountLogsInFromTheAccountWindow()
        {
            await using var s = await StandIn.StartAsync();
            Client.Boot(s.ClientArgs);
            Click("BtnRegister");
            WaitFor("UIRegisterAccountWindow");
            Type("inputAccount", "player01");
            Type("inputPwd", "secret99");
            Type("inputConfirmPwd", "secret99");
            Click("OnClickConfirm");
            WaitForLobby();
            long registered = CloneApp.Session.UserId;

            // LogInAccount boots a new device, so this login succeeds from the name and password
            // alone.
            LogInAccount(s, "player01", "secret99");
            WaitForLobby();
            Assert.Equal(registered, CloneApp.Session.UserId);
            Assert.Equal("player01", CloneApp.Session.AccountName);
        }

        [Fact]
        public async Task WrongPasswordIsRefusedWithTheServersMessage()
        {
            await using var s = await StandIn.StartAsync();
            s.Backend.AddAccount("player01", "secret99");

            LogInAccount(s, "player01", "wrong123");
            // The server's refusal text is shown as is, and the client stays in the Boot scene
            // with no session.
            WaitForAlert("[mock] the password is wrong");
            Assert.Null(CloneApp.Session);
            Assert.Equal("Boot", SceneManager.GetActiveScene().name);

            // A keyed alert hidden by its key leaves the one beneath it showing.
            WindowApi.ShowKeyAlert(AlertWindowData.EAlertKeyGameError, "keyed");
            WaitForAlert("keyed");
            AlertWindowData.HideAll(AlertWindowData.EAlertKeyGameError);
            WaitForAlert("[mock] the password is wrong");
        }

        [Fact]
        public async Task PhoneLoginAndPlatformBindSayTheyAreNotAvailable()
        {
            await using var s = await StandIn.StartAsync();
            Client.Boot(s.ClientArgs);
            Click("BtnPhone");
            // The phone-login button opens no login window; a tips message says the feature is
            // missing.
            WaitForTips("156 VerifyCodeWindow (mobile only): not in the clone yet");

            Click("BtnGuest");
            WaitForLobby();
            // A guest's Google row offers a bind, which only gives a not-available tip.
            ClickIn(SafeCenterRow(ELoginType.Google), "OnClickBind");
            WaitForTips("133 platform login bind (Facebook / Google / Apple / HUAWEI: needs the platform's login SDK): not in the clone yet");
        }

        [Fact]
        public async Task ForgottenPasswordIsResetByPhoneCaptcha()
        {
            await using var s = await StandIn.StartAsync();
            long id = s.Backend.AddAccount("player01", "secret99");
            Client.Boot(s.ClientArgs);
            Click("BtnAccount");
            WaitFor("UIAccountLoginWindow");
            Type("inputAccount", "player01");
            Click("OnClickForget");
            WaitFor("UIForgetPwdWindow");
            Type("inputPhone", "1001234567");
            Click("OnClickSend");
            Type("inputCaptcha", "123456");
            Click("OnClickConfirm");
            WaitFor("UISetAccountPwdWindow");
            // The new password is typed twice, then the account is shown for confirming.
            Type("inputPwd", "newpass1");
            Type("inputConfirmPwd", "newpass1");
            Click("OnClickConfirm");
            WaitFor("UIShowAccountWindow");
            Click("OnClickConfirm");

            // The account name is not typed again, yet the new password alone logs in to the same
            // user id.
            WaitFor("UIAccountLoginWindow");
            Type("inputPwd", "newpass1");
            Click("OnClickConfirm");
            WaitForLobby();
            Assert.Equal(id, CloneApp.Session.UserId);
        }

        [Fact]
        public async Task PhoneIsBoundFromTheSafeCentreWithItsSmsCode()
        {
            await using var s = await StandIn.StartAsync();
            GuestToLobby(s);
            ClickIn(SafeCenterRow(ELoginType.PhoneNum), "OnClickBind");
            WaitFor("UIBindPhoneWindow");
            Type("inputPhone", "1001234567");
            Click("OnPullTokenClick");
            Type("inputToken", "654321");
            Click("OnSend");
            WaitForAlert("[mock] wrong captcha");
            Click("BtnOk");

            Type("inputToken", "123456");
            Click("OnSend");
            WaitFor("UISafeCenterWindow");
            Assert.Equal("1001234567", s.Backend.Accounts.GetBoundMobile(CloneApp.Session.UserId));
            // Once a phone is bound, the row's button turns to Change.
            Assert.Equal(SafeCenterButton.Change, Row(ELoginType.PhoneNum).GetComponent<UISafeCenterItem>().Button);
        }

        [Fact]
        public async Task PasswordIsChangedFromTheSafeCentreAndTheClientReturnsToLogin()
        {
            await using var s = await StandIn.StartAsync();
            long id = EnterLobbyWithPhone(s, "1001234567");
            // An account with a name has a Change button on its Account row.
            ClickIn(Row(ELoginType.Account), "OnClickChange");
            WaitFor("UIChangeAccountPwdWindow");
            Type("inputOriginalPwd", "secret99");
            Type("inputNewPwd", "newpass1");
            Type("inputConfirmNewPwd", "newpass1");
            Click("OnClickConfirm");

            // After the password change the client goes back to the login window, and the backend
            // holds the new password.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "LoginWindowPc", Wait), "not back at login");
            Assert.True(s.Backend.AccountPasswordIs(id, "newpass1"));
        }

        [Fact]
        public async Task GuestIsBoundToAnAccountNameAndPassword()
        {
            await using var s = await StandIn.StartAsync();
            GuestToLobby(s);
            long guest = CloneApp.Session.UserId;
            // A guest's Account row offers Bind instead of Change.
            ClickIn(SafeCenterRow(ELoginType.Account), "OnClickBind");
            WaitFor("UIBindAccountWindow");
            Type("inputAccount", "player01");
            Type("inputPwd", "secret99");
            Type("inputConfirmPwd", "secret99");
            Click("OnClickConfirm");

            WaitFor("UIShowAccountWindow");
            Assert.True(s.Backend.TryGetAccountId("player01", out long bound));
            // Binding names the guest's own user id rather than making a new account.
            Assert.Equal(guest, bound);
            Assert.True(s.Backend.AccountPasswordIs(guest, "secret99"));
        }

        [Fact]
        public async Task BoundPhoneIsChangedAfterTheOldOneIsVerified()
        {
            await using var s = await StandIn.StartAsync();
            long id = EnterLobbyWithPhone(s, "1001234567");
            ClickIn(Row(ELoginType.PhoneNum), "OnClickChange");
            // Changing the phone first verifies the old number with a code, then takes the new
            // number and a second code.
            WaitFor("VerifyCodeWindow");
            Click("OnPullTokenClick");
            Type("inputToken", "123456");
            Click("OnSend");
            WaitFor("UIChangeBindPhoneWindow");
            Type("inputPhone", "1007654321");
            Click("OnPullTokenClick");
            Type("inputToken", "123456");
            Click("OnSend");

            WaitForAlert(Lang.Tr("成功"));
            Assert.Equal("1007654321", s.Backend.Accounts.GetBoundMobile(id));
        }

        [Fact]
        public async Task AccountDeletionTakesThreeSignedStepsAndReturnsToLogin()
        {
            await using var s = await StandIn.StartAsync();
            long id = s.Backend.AddAccount("player01", "secret99");
            LogInAccount(s, "player01", "secret99");
            WaitForLobby();
            OpenSettings();
            Click("OnDeleteAccount");
            WaitFor("UIDelAccountAgreementWindow");
            // Deletion goes through an agreement, a name-and-password check, an agree window and a
            // final confirm.
            Click("BtnDeleteAccount");
            WaitFor("UIDelAccountCheckWindow");
            Type("acInput", "player01");
            Type("pwdInput", "secret99");
            Click("OnClickConfirm");
            WaitFor("UIDelAccountAgreeWindow");
            Click("BtnConfirm");
            WaitFor("UIDelAccountFinalConfirmAlertWindow");
            Click("BtnConfirm");

            WaitForAlert(Lang.Tr("账号删除请求成功，账号将在30天后自动删除"));
            // Deleting drops the player back to the Boot scene and leaves a deletion request in
            // the backend for that id.
            Assert.Equal("Boot", SceneManager.GetActiveScene().name);
            Assert.True(s.Backend.AccountDelete.IsDeleteRequested(id));
        }

        [Fact]
        public async Task LogOutReturnsToTheLoginWindow()
        {
            await using var s = await StandIn.StartAsync();
            GuestToLobby(s);
            OpenSettings();
            Click("OnLogOut");

            // Logging out from settings leads back to the login window in the Boot scene.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "LoginWindowPc", Wait), "not back at login");
            Assert.Equal("Boot", SceneManager.GetActiveScene().name);
        }
    }
}
