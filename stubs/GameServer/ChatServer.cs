// Stand-in for the game's servers: the chat server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Mock;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// The chat server: plain TLS on loopback, with the stand-in's certificate, speaking the chat wire
    /// through the project's <see cref="MockChatServer"/> (one for all connections, a session of it for
    /// each), whose auth is checked against the API server's sessions. After each piece of text a client sends (and when
    /// one goes), every connection's queued lines are written, so what one player does reaches the
    /// others at once. It names itself in login/gameLogin.do (serverBaseInfoMap.chat) and answers the
    /// chat's HTTPS requests: the reconnect address, offline messages, reports and the chat-ban
    /// reasons.
    /// </summary>
    public sealed class ChatServer : IAsyncDisposable
    {
        /// <summary>The agent the client's common parameters name (CommonParamsBackend.DefaultAgentId).</summary>
        const int ClientAgentId = 640000003;

        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        readonly SslStreamCertificateContext _certificate;
        readonly CancellationTokenSource _stop = new CancellationTokenSource();
        /// <summary>Held around every call into the chat server and every write.</summary>
        readonly object _gate = new object();
        readonly List<Link> _links = new List<Link>();
        readonly List<HttpRequest> _reports = new List<HttpRequest>();
        readonly List<HttpRequest> _offlineMessages = new List<HttpRequest>();
        readonly Task _accepting;

        public MockChatServer Chat { get; }
        public int Port { get; }

        /// <summary>The chat-ban reasons by id (config/getForbiddenChatConfig.do); this server bans no one.</summary>
        public Dictionary<int, string> ForbiddenReasons { get; } = new Dictionary<int, string>();

        ChatServer(StandIn standIn)
        {
            MockHttpBackend backend = standIn.Backend;
            Chat = new MockChatServer(backend.TokenIs)
            {
                NickNameOf = backend.UserNameOf,
                AgentId = ClientAgentId,
                GoldClaimed = (userId, jq) =>
                {
                    using (backend.AsUser(userId)) backend.Credit(WalletCurrency.Gold, jq, "friend gifts");
                },
            };
            _certificate = SslStreamCertificateContext.Create(standIn.Ca.Leaf, new X509Certificate2Collection(standIn.Ca.Ca), offline: true);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            backend.ChatServerHost = "127.0.0.1";
            backend.ChatServerPort = Port;
            // With a chat server running, world chat is open (gameControlParams.openWorldChat).
            Func<HttpRequest, object> gameLogin = backend.EndpointOf(MockHttpBackend.GameLoginPath);
            backend.RegisterEndpoint(MockHttpBackend.GameLoginPath, r =>
            {
                object answer = gameLogin(r);
                object control;
                if (answer is JsonObject data && data.TryGet("gameControlParams", out control) && control is JsonObject controls)
                {
                    controls.Add("openWorldChat", true);
                }
                return answer;
            });
            backend.RegisterEndpoint("server/getChatReconnectServer.do", r => new JsonObject()
                .Add("ip", backend.ChatServerHost)
                .Add("port", backend.ChatServerPort));
            // The client sends these only for a friend who is away: kept for the push they stand for.
            backend.RegisterEndpoint("friend/sendOfflineMsg.do", r => Keep(_offlineMessages, r, new JsonObject().Add("sendState", 1)));
            backend.RegisterEndpoint("report/reportBadContent.do", r => Keep(_reports, r, null));
            backend.RegisterEndpoint("config/getForbiddenChatConfig.do", r =>
            {
                var rows = new JsonArray();
                foreach (var reason in ForbiddenReasons) rows.Add(new JsonObject().Add("id", reason.Key).Add("content", reason.Value));
                return rows;
            });
            _accepting = Accept();
        }

        /// <summary>Starts the chat server of the stand-in and names it in the login answer.</summary>
        public static ChatServer Start(StandIn standIn)
        {
            return new ChatServer(standIn);
        }

        /// <summary>
        /// A player sends a red packet (the client's send window is not built): it is announced in world
        /// chat and listed in the red-packet history. Returns its id.
        /// </summary>
        public string OpenRedpack(long senderUserId, string text)
        {
            lock (_gate)
            {
                string id = Chat.OpenRedpack(senderUserId, text);
                Flush();
                return id;
            }
        }

        /// <summary>
        /// A player won big in a game: every signed-in player gets the channel notice (a game-win
        /// line, notice type 2000, the name in base64), wrapped in quotes as the channel sends it.
        /// </summary>
        public void NoticeBigWin(long userId, string userName, int gameId, long win)
        {
            string body = Json.Serialize(new JsonObject()
                .Add("iNoticeType", 2000)
                .Add("iUserID", userId)
                .Add("szUserName", Convert.ToBase64String(Encoding.UTF8.GetBytes(userName ?? "")))
                .Add("iGame", gameId)
                .Add("iAwardType", 0)
                .Add("llBackJQ", win));
            string content = "\"" + body.Replace("\"", "\\\"") + "\"";
            lock (_gate)
            {
                foreach (MockChatServer.Session s in Chat.Sessions)
                {
                    if (s.IsAuthed && !s.IsClosed) s.Send(new Chat_SC_Channel_Notice { content = content });
                }
                Flush();
            }
        }

        /// <summary>The reports received (report/reportBadContent.do), oldest first.</summary>
        public IReadOnlyList<HttpRequest> Reports
        {
            get { lock (_reports) return _reports.ToArray(); }
        }

        /// <summary>The offline messages received (friend/sendOfflineMsg.do), oldest first.</summary>
        public IReadOnlyList<HttpRequest> OfflineMessages
        {
            get { lock (_offlineMessages) return _offlineMessages.ToArray(); }
        }

        /// <summary>
        /// Keeps the request. The API server answers it under its own lock, and the chat server calls
        /// into the API server under the chat lock, so the HTTPS answers never take the chat lock.
        /// </summary>
        static object Keep(List<HttpRequest> into, HttpRequest request, object answer)
        {
            if (request.Get("userId") == null) return new MockEndpointError(ServerReturnCode.UserTokenError, "[stand-in] log in first");
            lock (into) into.Add(request);
            return answer;
        }

        async Task Accept()
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient tcp;
                try { tcp = await _listener.AcceptTcpClientAsync(_stop.Token); }
                catch (Exception e) when (e is OperationCanceledException || e is SocketException || e is ObjectDisposedException) { return; }
                _ = Serve(tcp);
            }
        }

        async Task Serve(TcpClient tcp)
        {
            using (tcp)
            using (var tls = new SslStream(tcp.GetStream()))
            {
                try
                {
                    await tls.AuthenticateAsServerAsync(new SslServerAuthenticationOptions { ServerCertificateContext = _certificate }, _stop.Token);
                }
                catch (Exception e) when (e is AuthenticationException || e is IOException || e is OperationCanceledException)
                {
                    // A client that did not take the certificate.
                    return;
                }
                var link = new Link { Tls = tls };
                lock (_gate)
                {
                    link.Session = Chat.Open();
                    _links.Add(link);
                }
                Decoder utf8 = Encoding.UTF8.GetDecoder();
                var bytes = new byte[16384];
                var chars = new char[bytes.Length + 1];
                try
                {
                    while (!link.Session.IsClosed)
                    {
                        int read = await tls.ReadAsync(bytes, 0, bytes.Length, _stop.Token);
                        if (read <= 0) break;
                        int count = utf8.GetChars(bytes, 0, read, chars, 0);
                        lock (_gate)
                        {
                            link.Session.Receive(new string(chars, 0, count));
                            Flush();
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is OperationCanceledException)
                {
                }
                lock (_gate)
                {
                    _links.Remove(link);
                    link.Session.Close();
                    Flush();
                }
            }
        }

        /// <summary>Writes every connection's queued lines (under the chat lock).</summary>
        void Flush()
        {
            foreach (Link link in _links.ToArray())
            {
                if (!link.Session.HasOutput) continue;
                byte[] data = Encoding.UTF8.GetBytes(link.Session.TakeOutput());
                try
                {
                    link.Tls.Write(data, 0, data.Length);
                    link.Tls.Flush();
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // The reader of that connection finds it gone.
                }
            }
        }

        public async ValueTask DisposeAsync()
        {
            _stop.Cancel();
            _listener.Stop();
            lock (_gate)
            {
                foreach (Link link in _links) link.Tls.Dispose();
            }
            await _accepting;
        }

        sealed class Link
        {
            public SslStream Tls;
            public MockChatServer.Session Session;
        }
    }
}
