using System;
using System.Collections.Generic;
using System.Text;
using Clone.Core.Chat;
using Clone.Core.Chat.Client;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Mock;
using Xunit;

namespace Clone.Tests.Chat
{
    public class ChatHandshakeTests
    {
        [Fact]
        public void ClientExchangesKeysThenAuthenticates()
        {
            // Every id and token the server checks is recorded. Only "tok", the token FakeHost
            // gives, is accepted.
            var checks = new List<(long, string)>();
            var link = new ServerLink((id, token) => { checks.Add((id, token)); return token == "tok"; });
            var ctx = Connect(link);

            Assert.True(ctx.Socket.IsOpenChat());
            // There is exactly one check, for user 42, so the client authenticated once on its one
            // connection.
            Assert.Equal(new[] { (42L, "tok") }, checks);
            Assert.Equal(42, link.Server.Sessions[0].UserId);
            // The auth reply, a pong and the chat config must all have reached the client's
            // dispatcher.
            Assert.Contains(Chat_SC_VerifyAuth_Rst.LuaClass, link.ClientDispatched);
            Assert.Contains(Chat_SC_HeartBeat_Pong.LuaClass, link.ClientDispatched);
            Assert.Contains(Chat_SC_NoticeChatConfig_Msg.LuaClass, link.ClientDispatched);
            Assert.False(ctx.Socket.ChatSock.Client.IsAuthorError());
        }

        [Fact]
        public void RefusedAuthClosesTheSessionAndIsNotRetried()
        {
            var link = new ServerLink((id, token) => false);
            var ctx = Connect(link);

            Assert.False(ctx.Socket.IsOpenChat());
            Assert.True(ctx.Socket.ChatSock.Client.IsAuthorError());
            // Thirty ticks of 0.1 s give the client 3 s more. Still having one session means it
            // opened no new transport after the refusal.
            for (int i = 0; i < 30; i++) ctx.Tick(0.1);
            Assert.Single(link.Server.Sessions);
        }

        static ChatContext Connect(ServerLink link)
        {
            // Fixed seeds and a clock stuck at 1000 ms keep every run the same.
            var ctx = new ChatContext(new FakeHost(), link, new Random(5), () => 1000L);
            ctx.onDispatched = link.ClientDispatched.Add;
            ctx.Socket.TestOpenChat();
            // This runs five ticks of 0.1 s. The tests then check how far the handshake got in
            // that time.
            for (int i = 0; i < 5; i++) ctx.Tick(0.1);
            return ctx;
        }

        /// <summary>Connects each transport the client opens to a new session of the project's chat server.</summary>
        sealed class ServerLink : IChatTransportFactory
        {
            public readonly MockChatServer Server;
            public readonly List<string> ClientDispatched = new List<string>();

            public ServerLink(Func<long, string, bool> checkToken) { Server = new MockChatServer(checkToken, new Random(7), () => 1000L); }

            /// <summary>
            /// Every transport the client creates opens a new session, so Server.Sessions counts
            /// connection attempts.
            /// </summary>
            public IChatTransport Create(string host, int port, string name) { return new MemoryTransport(Server.Open()); }
        }

        /// <summary>The client end: events queue up and fire on Update, as the TCP transport's do.</summary>
        sealed class MemoryTransport : IChatTransport
        {
            readonly MockChatServer.Session mSession;
            readonly Queue<Action> mEvents = new Queue<Action>();
            bool mOpen, mDepraved;

            public MemoryTransport(MockChatServer.Session session) { mSession = session; }

            public Action onOpen { get; set; }
            public Action onClose { get; set; }
            public Action<int> onError { get; set; }
            public Action<byte[]> onRecv { get; set; }

            /// <summary>
            /// Open only queues. The transport becomes available, and onOpen fires, on the next
            /// Update; a Send before then returns false.
            /// </summary>
            public void Open() { mEvents.Enqueue(() => { mOpen = true; onOpen?.Invoke(); }); }

            public bool Send(byte[] data)
            {
                if (!IsAvailable()) return false;
                // The server answers at once. Its whole output reaches the client as one onRecv on
                // the next Update, and nothing is queued when the output is empty.
                mSession.Receive(Encoding.UTF8.GetString(data));
                string reply = mSession.TakeOutput();
                if (reply.Length > 0) mEvents.Enqueue(() => onRecv?.Invoke(Encoding.UTF8.GetBytes(reply)));
                return true;
            }

            public void Close()
            {
                // The callbacks are detached before onClose runs. A Close from inside it, or a
                // later one, therefore fires no second onClose and no receive.
                mDepraved = true;
                mOpen = false;
                Action closed = onClose;
                onClose = null;
                onRecv = null;
                closed?.Invoke();
            }

            public bool IsAvailable() { return mOpen && !mDepraved; }
            public bool IsDepraved() { return mDepraved; }

            /// <summary>
            /// This stops as soon as the transport closes, even mid-queue; events still queued then
            /// never run.
            /// </summary>
            public void Update()
            {
                while (!mDepraved && mEvents.Count > 0) mEvents.Dequeue()();
            }
        }

        sealed class FakeHost : IChatHost
        {
            public long SelfUserId => 42;
            public string Token => "tok";
            public int VersionNo => 3;
            public string ChatServerHost => "localhost";
            public int ChatServerPort => 9000;
            public void SetChatServerIpPort(string ip, int port) { }
            public void RequestChatIpPort(Action<bool, string, int> done) { done(false, null, 0); }
            public bool IsLoginOrStartUp => false;
            public bool IsLobby => true;
            public bool IsBattle => false;
            public bool IsInGame => false;
            public bool IsWorldChatOpen => true;
            public int VipLevel => 0;
            public long JQ => 0;
            public long GoldScale => 1;
            /// <summary>
            /// This uses the same id as SelfUserId.
            /// </summary>
            public PlayerBasicInfo SelfInfo { get; } = new PlayerBasicInfo { userId = 42 };
            public double RealtimeSinceStartup => 0;
            public string Translate(string zhKey) => zhKey;
            public string FormatTranslate(string zhKey, params object[] args) => zhKey;
            public void ShowTips(string text) { }
            public void ShowAlert(string text, Action onOk) { }
            public void ShowWindow(string windowName) { }
            public void HideWindow(string windowName) { }
            public bool IsWindowActive(string windowName) => false;
            public void ShowBlockWindow() { }
            public void HideBlockWindow() { }
            public void ShowGoldAward(long jq) { }
            public void OnSendGoldNotice() { }
            public List<LocalBanPlayerStruct> LoadBans() => new List<LocalBanPlayerStruct>();
            public void SaveBans(List<LocalBanPlayerStruct> bans) { }
            public void Log(string text) { }
            public void LogError(string text) { }
        }
    }
}
