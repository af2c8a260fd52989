using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Clone.Host;
using Clone.Runtime;
using Clone.Stubs.GameServer;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Host
{
    public class StopTests
    {
        static bool Showing(string window)
        {
            return Client.RunUntil(() => PlayerHost.WindowStack().Any(w => w.WindowName == window), 5);
        }

        [Fact]
        public async Task SettingsAreKeptWhenTheClientStopsAtTheEndOfItsInput()
        {
            await using var s = await StandIn.StartAsync();
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The activity window may pop up on entering the lobby; it is closed only if it does.
            if (Showing("UIBottomActivityWindow")) Assert.True(PlayerHost.Click("BtnClose"));
            Assert.True(Client.RunUntil(() => PlayerHost.Click("BtnSetting"), 5));
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "SettingWindow", 5));
            foreach (string button in new[] { "OnMusicOff", "OnSoundOff", "OnHigh", "BtnClose" })
                Assert.True(PlayerHost.Click(button), button);

            // The player's input ends: the host stops.
            Assert.Equal(0, Clone.Host.Program.Run(new StringReader("")));

            // The next start reads the device afresh (the stand-in reads its file again once the data path changes).
            string device = Application.persistentDataPath;
            // Pointing the store elsewhere, reading once and pointing it back makes the next read
            // load the file again. The checks below then see only what stopping wrote to disk.
            Application.persistentDataPath = Path.Combine(device, "elsewhere");
            PlayerPrefs.HasKey(PlayerSettingInfo.MusicKey);
            Application.persistentDataPath = device;
            // The switches must read 0 and the quality high, as the clicks left them.
            Assert.Equal(0, PlayerSettingInfo.GetMusicSwitch());
            Assert.Equal(0, PlayerSettingInfo.GetSoundSwitch());
            Assert.Equal(PlayerSettingInfo.QualityHigh, PlayerSettingInfo.GetQuality());
        }
    }
}
