using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Numbers;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Lobby;
using Clone.Runtime.Windows;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>The lobby jobs (B1-B13), from the lobby through the client's own windows, against the stand-in.</summary>
    public class LobbyJobTests
    {
        /// <summary>The text at that path inside the window.</summary>
        static string Text(string window, string path)
        {
            return WindowSystem.Current.Find(window).transform.Find(path).GetComponent<TMP_Text>().text;
        }

        static bool Showing(string window)
        {
            return PlayerHost.WindowStack().Any(w => w.WindowName == window);
        }

        static void Click(string name)
        {
            Assert.True(PlayerHost.Click(name), "no button " + name);
        }

        static void Type(string name, string text)
        {
            Assert.True(PlayerHost.Type(name, text), "no input field " + name);
        }

        static bool Until(System.Func<bool> done)
        {
            return Client.RunUntil(done, 5);
        }

        [Fact]
        public async Task EnteringTheLobbyShowsTheBalancesFromTheHallData()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));

            Assert.True(Showing("LobbyWindow") && Showing("UIActivityWindow") && Showing("UISpinTextWindow"));
            long scale = CloneApp.Session.GoldScale;
            Assert.Equal(NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(s.Backend.Wallet.Gold, scale)), Text("LobbyWindow", "top/JQ/num"));
            Assert.Equal(NumberUtil.Number2stringWithDecimal(s.Backend.Wallet.Diamond), Text("LobbyWindow", "top/diamondGp/diamond/num"));
            Assert.Equal("guest_" + CloneApp.Session.UserId, Text("LobbyWindow", "top/nickName"));
        }

        [Fact]
        public async Task TheNoticeThatPopsOpensItsActivityOnEnteringTheLobby()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));

            Assert.True(Until(() => Showing("UIBottomActivityWindow")));
            var window = WindowSystem.Current.Find("UIBottomActivityWindow").GetComponent<UIBottomActivityWindow>();
            var selected = window.Tabs.Items.Select(t => t.GetComponent<ActivityToggle>()).Single(t => t.Selected);
            Assert.Equal((int)NoticeWindowData.GetNowSceneNoticeInfo()[0]["activityId"], selected.Id);
        }

        [Fact]
        public async Task TheActivityButtonListsTheHallsActivitiesAndATabShowsItsPage()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            Until(() => Showing("UIBottomActivityWindow"));
            Click("BtnClose");
            Assert.True(Until(() => !Showing("UIBottomActivityWindow")));

            Click("BtnActivity");
            Assert.True(Until(() => Showing("UIBottomActivityWindow")));
            var window = WindowSystem.Current.Find("UIBottomActivityWindow").GetComponent<UIBottomActivityWindow>();
            var tabs = window.Tabs.Items.Select(t => t.GetComponent<ActivityToggle>()).ToList();
            Assert.Equal(new[] { "حدث 1", "حدث 2", "حدث 3" }, tabs.Select(t => t.Title));
            tabs[2].GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Until(() => tabs[2].Selected));
            Assert.Contains(window.Content.Items, p => p.GetComponent<AcitivityDetailItem>().ActivityId == tabs[2].Id);
        }
    
        /// <summary>Enters the lobby and closes the activity window the notice pops.</summary>
        static bool EnterLobby(StandIn s)
        {
            if (!Client.EnterLobbyAsGuest(s)) return false;
            if (Until(() => Showing("UIBottomActivityWindow"))) Click("BtnClose");
            return Until(() => PlayerHost.FrontWindow == "UISpinTextWindow");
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
    
        /// <summary>A PNG header of the given size: what the avatar checks read of a picture.</summary>
        static string PictureFile(int side)
        {
            var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
                0, 0, 0, (byte)side, 0, 0, 0, (byte)side, 8, 6, 0, 0, 0 };
            string path = System.IO.Path.Combine(Application.persistentDataPath, "avatar.png");
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllBytes(path, png);
            return path;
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
            Clone.Core.App.Account.AvatarUploadResult result = null;
            CloneRunner.Run(ChangeUserIconUpload.Post(jpeg, r => result = r));
            Assert.True(Until(() => result != null) && result.Ok);
            UserProfileData.SendUpdateUserProfile(iconUrl: Clone.Core.App.Account.AvatarUpload.IconUrl(result.FileUrl, CloneApp.Clock.Now));

            var head = WindowSystem.Current.Find("LobbyWindow").transform.Find("top/BtnHead/myHead/imgAvatar").GetComponent<UnityEngine.UI.RawImage>();
            Assert.True(Until(() => head.texture != null && head.texture.width == 64));
            Assert.Equal(Clone.Core.App.Backend.MockStartBalance.StartDiamond - LobbyEndpoints.AvatarSelfPrice, s.Backend.Wallet.Diamond);
        }
    }
}
