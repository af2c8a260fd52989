using System.Collections.Generic;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.Net.Live;
using Clone.Runtime;
using Clone.Stubs.GameServer;
using Xunit;

namespace Clone.Tests.Live
{
    public class LiveClientTests
    {
        /// <summary>Answers every request with its own path and remembers the last one.</summary>
        sealed class Recorder : IHttpBackend
        {
            public HttpRequest Last;

            public HttpResponse Send(HttpRequest request)
            {
                Last = request;
                // The reply echoes the request path, so the answer can be matched to the request
                // that was sent.
                return HttpResponse.Ok("{\"ret\":0,\"data\":{\"url\":\"https://help.example/" + request.Path + "\"}}");
            }
        }

        static async Task<(HttpsFront front, LocalCa ca)> Serve(IHttpBackend backend)
        {
            var ca = new LocalCa();
            // Port 0 lets the system choose a free port, which is then read back from front.Port.
            var front = new HttpsFront(backend, ca, 0);
            await front.StartAsync();
            return (front, ca);
        }

        [Fact]
        public async Task RequestCarriesTheCommonParametersAndItsAnswerIsRead()
        {
            var recorder = new Recorder();
            var (front, ca) = await Serve(recorder);
            await using (front)
            using (ca)
            {
                // The pins come from the same CA the front's certificate was issued from, so the
                // handshake is accepted.
                Client.Start("-apiHost", "localhost", "-apiPort", front.Port.ToString(), "-pinPrimary", ca.PrimaryPin, "-pinBackup", ca.BackupPin);

                var answer = CloneApp.Send("config/getContactUsUrl.do", new Dictionary<string, string> { ["a"] = "1" });

                Assert.Equal("https://help.example/config/getContactUsUrl.do", (string)answer["data"]["url"]);
                Assert.Equal("1", recorder.Last.Get("a"));
                Assert.Equal("19660801", recorder.Last.Get("versionNo"));
                Assert.Equal("640000", recorder.Last.Get("platformId"));
                Assert.Equal("640000003", recorder.Last.Get("agentId"));
                Assert.StartsWith("clone-", recorder.Last.Get("deviceUniqueId"));
            }
        }

        [Fact]
        public async Task AServerWhoseCaIsNotPinnedIsRefusedWithTheReason()
        {
            var (front, ca) = await Serve(new Recorder());
            // Pins from an unrelated CA: the request must return null and log the reason.
            using var other = new LocalCa();
            await using (front)
            using (ca)
            {
                Client.Start("-apiHost", "localhost", "-apiPort", front.Port.ToString(), "-pinPrimary", other.PrimaryPin, "-pinBackup", other.BackupPin);

                Assert.Null(CloneApp.Send("config/getContactUsUrl.do"));
                Assert.Contains(CloneApp.Log, line => line.Contains("TLS refused: no pinned CA in the certificate chain"));
            }
        }

        [Fact]
        public void AnOverrideWithoutPinsLeavesTheClientUnusableWithTheSettingsMessage()
        {
            // A host override without pins is a settings error. The client keeps the same message
            // and sends nothing.
            Client.Start("-apiHost", "localhost");

            Assert.Equal(ProductionSettings.Parse(new[] { "-apiHost", "localhost" }).Error, CloneApp.LiveError);
            Assert.Null(CloneApp.Send("config/getContactUsUrl.do"));
        }
    }
}
