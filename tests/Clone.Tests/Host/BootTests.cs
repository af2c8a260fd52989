using System.Linq;
using Clone.Core.App;
using Clone.Host;
using Clone.Runtime;
using Clone.Stubs.GameServer;
using Xunit;

namespace Clone.Tests.Host
{
    public class BootTests
    {
        [Fact]
        public void BootShowsTheLoginWindowAndKeepsAskingForLoginTypesWhenNoServerAnswers()
        {
            using var ca = new LocalCa();
            // Nothing listens on port 1.
            Client.Boot("-apiHost", "localhost", "-apiPort", "1", "-pinPrimary", ca.PrimaryPin, "-pinBackup", ca.BackupPin);

            // The failed login-type fetch must raise an alert within 5 s, with the login window
            // still under it.
            Assert.True(Client.RunUntil(() => PlayerHost.FrontWindow == "AlertWindow", 5), "no alert for the failed fetch");
            Assert.Contains("LoginWindowPc", PlayerHost.WindowStack().Select(w => w.WindowName));

            // Asked again after 3 s, then after 6 s more (LoginTypeRetry), with the one alert only.
            float waited = (float)(LoginTypeRetry.PauseAfter(1) + LoginTypeRetry.PauseAfter(2)) + 20;
            // Three failures means the first try and two retries. The wait allows 20 s of slack
            // over the two pauses.
            Assert.True(Client.RunUntil(() => CloneApp.Log.Count(l => l.StartsWith("login/getLoginType.do -> transport failure")) == 3, waited));
            // The retries must raise no second alert.
            Assert.Single(PlayerHost.WindowStack(), w => w.WindowName == "AlertWindow");
        }
    }
}
