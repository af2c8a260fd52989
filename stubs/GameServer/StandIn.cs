// Stand-in for the game's servers: all of them, started together on loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Clone.Core.App.Backend;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// The API server (HTTPS in front of the project's <see cref="MockHttpBackend"/>, with plain
    /// handlers registered onto it for the paths no mock endpoint set answers), started on loopback
    /// with a local CA. Tests start it in-process; <see cref="Program"/> starts it from the console.
    /// </summary>
    public sealed class StandIn : IAsyncDisposable
    {
        public LocalCa Ca { get; }
        public MockHttpBackend Backend { get; }
        public HttpsFront Https { get; }
        public DeviceSessions Sessions { get; }
        public ChatServer Chat { get; private set; }

        StandIn(int httpPort)
        {
            Ca = new LocalCa();
            Backend = new MockHttpBackend();
            Sessions = new DeviceSessions(Backend);
            Https = new HttpsFront(Sessions, Ca, httpPort);
            EntryEndpoints.Register(this);
            LobbyEndpoints.Register(this);
            RewardEndpoints.Register(this);
        }

        public static async Task<StandIn> StartAsync(int httpPort = 0)
        {
            var s = new StandIn(httpPort);
            await s.Https.StartAsync();
            s.Chat = ChatServer.Start(s);
            GameServers.Start(s);
            return s;
        }

        /// <summary>The client's command line for this stand-in.</summary>
        public string[] ClientArgs
        {
            get
            {
                return new[]
                {
                    "-apiHost", "localhost",
                    "-apiPort", Https.Port.ToString(CultureInfo.InvariantCulture),
                    "-pinPrimary", Ca.PrimaryPin,
                    "-pinBackup", Ca.BackupPin,
                };
            }
        }

        public async ValueTask DisposeAsync()
        {
            await Chat.DisposeAsync();
            GameServers.Stop(this);
            await Https.DisposeAsync();
            Ca.Dispose();
        }
    }

    /// <summary>
    /// The session of a request that names no user: the client sends its device id on every
    /// request but its user id and token only where it asks for auth, so the user last logged in
    /// from that device is the one such a request speaks for.
    /// </summary>
    public sealed class DeviceSessions : IHttpBackend
    {
        readonly IHttpBackend _inner;
        readonly Dictionary<string, KeyValuePair<string, string>> _byDevice =
            new Dictionary<string, KeyValuePair<string, string>>(StringComparer.Ordinal);

        public DeviceSessions(IHttpBackend inner)
        {
            _inner = inner;
        }

        public HttpResponse Send(HttpRequest request)
        {
            string device = request.Get("deviceUniqueId");
            if (request.Path == MockHttpBackend.LoginPath)
            {
                HttpResponse answer = _inner.Send(request);
                ServerReply reply = ServerReply.Parse(answer.Body);
                if (reply.Success && device != null)
                {
                    lock (_byDevice) _byDevice[device] = new KeyValuePair<string, string>(reply.Text("userId"), reply.Text("userToken"));
                }
                return answer;
            }
            KeyValuePair<string, string> session;
            bool known;
            lock (_byDevice) known = device != null && _byDevice.TryGetValue(device, out session);
            if (!known || request.Get("userId") != null) return _inner.Send(request);
            lock (_byDevice) session = _byDevice[device];
            var query = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var p in request.Query) query[p.Key] = p.Value;
            query["userId"] = session.Key;
            query["userToken"] = session.Value;
            return _inner.Send(new HttpRequest(request.Path, query));
        }

        /// <summary>The user id the device last logged in as, or null.</summary>
        public string UserOf(string device)
        {
            lock (_byDevice) return device != null && _byDevice.TryGetValue(device, out var s) ? s.Key : null;
        }
    }
}
