using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Numbers;
using Clone.Host;
using Clone.Runtime;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>The lobby jobs (B1-B13), from the lobby through the client's own windows, against the stand-in.</summary>
    public class LobbyJobTests
    {
        /// <summary>The text at that path inside the showing window.</summary>
        static string Text(string window, string path)
        {
            return WindowSystem.Current.Find(window).transform.Find(path).GetComponent<TMP_Text>().text;
        }

        [Fact]
        public async Task EnteringTheLobbyShowsTheBalancesFromTheHallData()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            Assert.Equal(new[] { "LobbyWindow", "UIActivityWindow", "UISpinTextWindow" }, PlayerHost.WindowStack().Select(w => w.WindowName));

            long scale = CloneApp.Session.GoldScale;
            Assert.Equal(NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(s.Backend.Wallet.Gold, scale)), Text("LobbyWindow", "top/JQ/num"));
            Assert.Equal(NumberUtil.Number2stringWithDecimal(s.Backend.Wallet.Diamond), Text("LobbyWindow", "top/diamondGp/diamond/num"));
            Assert.Equal("guest_" + CloneApp.Session.UserId, Text("LobbyWindow", "top/nickName"));
        }
    }
}
