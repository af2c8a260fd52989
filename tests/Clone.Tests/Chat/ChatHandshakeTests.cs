using System;
using System.Collections.Generic;
using System.Text;
using Clone.Core.Chat;
using Clone.Core.Chat.Client;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;
using Xunit;

namespace Clone.Tests.Chat
{
    public class ChatHandshakeTests
    {
        [Fact]
        public void ClientExchangesKeysThenAuthenticates()
        {
            var server = new FakeChatServer();
            var ctx = Connect(server);

            Assert.True(ctx.Socket.IsOpenChat());
            Assert.NotNull(server.Auth);
            Assert.True(server.AuthSigned);
            Assert.Equal(42, server.Auth.user_id);
            Assert.Equal("tok", server.Auth.auth_token);
            Assert.Contains(Chat_SC_VerifyAuth_Rst.LuaClass, server.ClientDispatched);
            Assert.False(ctx.Socket.ChatSock.Client.IsAuthorError());
        }

        [Fact]
        public void RefusedAuthClosesTheSessionAndIsNotRetried()
        {
            var server = new FakeChatServer { Answer = Chat_EResponseCode.AuthPlayerFailed };
            var ctx = Connect(server);

            Assert.False(ctx.Socket.IsOpenChat());
            Assert.True(ctx.Socket.ChatSock.Client.IsAuthorError());
            for (int i = 0; i < 30; i++) ctx.Tick(0.1);
            Assert.Equal(1, server.Connections);
        }

        static ChatContext Connect(FakeChatServer server)
        {
            var ctx = new ChatContext(new FakeHost(), server, new Random(5), () => 1000L);
            ctx.onDispatched = server.ClientDispatched.Add;
            ctx.Socket.TestOpenChat();
            for (int i = 0; i < 5; i++) ctx.Tick(0.1);
            return ctx;
        }

        /// <summary>The server end: answers the key exchange and the auth with the project's own messages.</summary>
        sealed class FakeChatServer : IChatTransportFactory
        {
            public Chat_EResponseCode Answer = Chat_EResponseCode.Success;
            public Chat_CS_VerifyAuth_Cmd Auth;
            public bool AuthSigned;
            public int Connections;
            public readonly List<string> ClientDispatched = new List<string>();
            MemoryTransport mLink;
            string mClientKey = "", mServerKey;
            long mSn;

            public IChatTransport Create(string host, int port, string name)
            {
                Connections++;
                mSn = 0;
                return mLink = new MemoryTransport(this);
            }

            public void Recv(string text)
            {
                foreach (string raw in text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                {
                    int id = ChatWire.ExportMsgId(raw);
                    string line = id > 255 ? ChatWire.CaesarDecrypt(raw, mClientKey) : raw;
                    ChatMessage msg = Chat_MessageFactory.AllocateMessageById(id);
                    Assert.True(msg.DecodeFromString(line), line);
                    if (msg is Chat_CS_ExchangeSecretKey_Cmd ex)
                    {
                        mClientKey = ChatWire.Md5Hex(ex.data);
                        var reply = new Chat_SC_ExchangeSecretKey_Msg { data = "ServerSecret0001" };
                        Reply(reply);
                        mServerKey = ChatWire.Md5Hex(reply.data);
                    }
                    else if (msg is Chat_CS_VerifyAuth_Cmd auth)
                    {
                        Auth = auth;
                        AuthSigned = auth.VerifyMsgSign(mClientKey);
                        var rst = new Chat_SC_VerifyAuth_Rst();
                        rst.data.response_code = AuthSigned && auth.auth_token == "tok" ? Answer : Chat_EResponseCode.AuthPlayerFailed;
                        Reply(rst);
                    }
                }
            }

            void Reply(ChatMessage msg)
            {
                msg.msg_sn = ++mSn;
                if (mServerKey != null) msg.BuildMsgSign(mServerKey);
                string text = msg.EncodeToString();
                mLink.Deliver(msg.msg_id > 255 ? ChatWire.CaesarEncrypt(text, mServerKey) : text);
            }
        }

        /// <summary>The client end: events queue up and fire on Update, as the TCP transport's do.</summary>
        sealed class MemoryTransport : IChatTransport
        {
            readonly FakeChatServer mServer;
            readonly Queue<Action> mEvents = new Queue<Action>();
            bool mOpen, mDepraved;

            public MemoryTransport(FakeChatServer server) { mServer = server; }

            public Action onOpen { get; set; }
            public Action onClose { get; set; }
            public Action<int> onError { get; set; }
            public Action<byte[]> onRecv { get; set; }

            public void Open() { mEvents.Enqueue(() => { mOpen = true; onOpen?.Invoke(); }); }

            public bool Send(byte[] data)
            {
                if (!IsAvailable()) return false;
                mServer.Recv(Encoding.UTF8.GetString(data));
                return true;
            }

            public void Deliver(string text) { mEvents.Enqueue(() => onRecv?.Invoke(Encoding.UTF8.GetBytes(text))); }

            public void Close()
            {
                mDepraved = true;
                mOpen = false;
                Action closed = onClose;
                onClose = null;
                onRecv = null;
                closed?.Invoke();
            }

            public bool IsAvailable() { return mOpen && !mDepraved; }
            public bool IsDepraved() { return mDepraved; }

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
