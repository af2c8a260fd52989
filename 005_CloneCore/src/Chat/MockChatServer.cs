using System;
using System.Collections.Generic;
using System.Text;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Mock
{
    /// <summary>
    /// The chat server's end of the chat wire, in process and without sockets. Each connected client is
    /// a <see cref="Session"/>: the client's text goes in through <see cref="Session.Receive"/> and the
    /// server's lines come out of <see cref="Session.TakeOutput"/>. A session answers the key
    /// exchange, checks the auth through the token check it was handed, answers every heartbeat, and
    /// after a good auth pushes the configs the client waits for (chat config, own base info, server,
    /// VIP and paid-emoji configs). Other requests are taken and kept in <see cref="Session.Requests"/>
    /// without an answer.
    /// </summary>
    public sealed class MockChatServer
    {
        private readonly Func<long, string, bool> mCheckToken;
        private readonly Random mRng;
        private readonly Func<long> mNowMs;
        private readonly List<Session> mSessions = new List<Session>();

        /// <param name="checkToken">(user id, auth token) → whether the token is that player's.</param>
        /// <param name="rng">Draws the server's exchange text.</param>
        /// <param name="nowMs">Unix milliseconds, for the server time in the heartbeat answer.</param>
        public MockChatServer(Func<long, string, bool> checkToken, Random rng = null, Func<long> nowMs = null)
        {
            mCheckToken = checkToken ?? throw new ArgumentNullException(nameof(checkToken));
            mRng = rng ?? new Random();
            mNowMs = nowMs ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            // The client's own default, so a server left as it is keeps the client's private list length.
            ChatConfig.chat_max_private_record_count = new ChatConfig().PRIVATE_PLAYER_MAX_LENGTH;
        }

        /// <summary>Pushed after auth (Chat_SC_NoticeChatConfig_Msg): cooldowns, VIP limits, the private list length.</summary>
        public Chat_ChatConfig ChatConfig { get; } = new Chat_ChatConfig();

        /// <summary>Pushed after auth (Chat_SC_ServerConfig_Msg).</summary>
        public Chat_RobotConfig RobotConfig { get; } = new Chat_RobotConfig();
        public Chat_RedpackConfig RedpackConfig { get; } = new Chat_RedpackConfig();

        /// <summary>Pushed after auth (Chat_SC_VipConfig_Msg, Chat_SC_FeeEmojiConfig_Msg).</summary>
        public Chat_VipConfigArray VipConfig { get; } = new Chat_VipConfigArray();
        public Chat_FeeEmojiConfigArray FeeEmojiConfig { get; } = new Chat_FeeEmojiConfigArray();

        /// <summary>The sessions opened so far, closed ones included.</summary>
        public IReadOnlyList<Session> Sessions { get { return mSessions; } }

        /// <summary>A client has connected: its session, which waits for the key exchange.</summary>
        public Session Open()
        {
            var session = new Session(this);
            mSessions.Add(session);
            return session;
        }

        /// <summary>One connected client.</summary>
        public sealed class Session
        {
            private readonly MockChatServer mServer;
            private readonly StringBuilder mLine = new StringBuilder();
            private readonly StringBuilder mOutput = new StringBuilder();
            /// <summary>The client's key (MD5 of its exchange text) checks its signatures and deciphers its lines.</summary>
            private string mClientKey;
            /// <summary>The server's key signs and ciphers what this session sends.</summary>
            private string mServerKey;
            private long mNextRecvSn;
            private long mSendSn;

            internal Session(MockChatServer server)
            {
                mServer = server;
            }

            /// <summary>The authenticated player; 0 before a good auth.</summary>
            public long UserId { get; private set; }

            public bool IsAuthed { get { return UserId != 0; } }

            /// <summary>
            /// Set after a refused auth (or by Close): the server is done with this client, and the
            /// connection closes once the output is sent.
            /// </summary>
            public bool IsClosed { get; private set; }

            /// <summary>Every message the client sent that came through the checks, in order.</summary>
            public List<ChatMessage> Requests { get; } = new List<ChatMessage>();

            public bool HasOutput { get { return mOutput.Length > 0; } }

            /// <summary>
            /// Text from the client, split anywhere; every whole line ('\n') is handled at once and its
            /// answers are queued.
            /// </summary>
            public void Receive(string text)
            {
                foreach (char c in text)
                {
                    if (IsClosed) return;
                    if (c != '\n')
                    {
                        mLine.Append(c);
                        continue;
                    }
                    string line = mLine.ToString();
                    mLine.Clear();
                    if (line.Length > 0) Handle(line);
                }
            }

            /// <summary>The server's lines queued since the last call, each ending in '\n'; "" when none.</summary>
            public string TakeOutput()
            {
                string text = mOutput.ToString();
                mOutput.Clear();
                return text;
            }

            public void Close()
            {
                IsClosed = true;
            }

            private void Handle(string raw)
            {
                int id = ChatWire.ExportMsgId(raw);
                ChatMessage msg = id > 0 ? Chat_MessageFactory.AllocateMessageById(id) : null;
                // A line that is not a chat message, or not one the key deciphers, is dropped, as the
                // client drops such a line of the server's.
                if (msg == null || (id > 255 && mClientKey == null)
                    || !msg.DecodeFromString(id > 255 ? ChatWire.CaesarDecrypt(raw, mClientKey) : raw))
                {
                    return;
                }
                // The client numbers from 1; an old number is a replay and dropped, a jump is followed.
                mNextRecvSn++;
                if (msg.msg_sn < mNextRecvSn) return;
                mNextRecvSn = msg.msg_sn;

                if (msg is Chat_CS_ExchangeSecretKey_Cmd exchange)
                {
                    OnExchange(exchange);
                    return;
                }
                // Everything after the exchange is signed with the client's key.
                if (mClientKey == null || !msg.VerifyMsgSign(mClientKey)) return;
                Requests.Add(msg);
                switch (msg)
                {
                    case Chat_CS_HeartBeat_Ping ping:
                        Send(new Chat_SC_HeartBeat_Pong
                        {
                            heartbeat_index = ping.heartbeat_index,
                            tick_count = ping.tick_count,
                            server_utc_time = (int)(mServer.mNowMs() / 1000),
                        });
                        break;
                    case Chat_CS_VerifyAuth_Cmd auth:
                        OnVerifyAuth(auth);
                        break;
                }
            }

            private void OnExchange(Chat_CS_ExchangeSecretKey_Cmd msg)
            {
                // A second exchange on the same session is not a handshake.
                if (mClientKey != null) return;
                mClientKey = ChatWire.Md5Hex(msg.data);
                var reply = new Chat_SC_ExchangeSecretKey_Msg { data = ChatWire.RandNumLetterStr(16, mServer.mRng) };
                // The reply goes out unsigned: the client has no server key until it reads it.
                Send(reply);
                mServerKey = ChatWire.Md5Hex(reply.data);
            }

            private void OnVerifyAuth(Chat_CS_VerifyAuth_Cmd msg)
            {
                if (IsAuthed) return;
                bool ok = msg.user_id > 0 && mServer.mCheckToken(msg.user_id, msg.auth_token);
                var rst = new Chat_SC_VerifyAuth_Rst();
                rst.data.response_code = ok ? Chat_EResponseCode.Success : Chat_EResponseCode.AuthPlayerFailed;
                Send(rst);
                if (!ok)
                {
                    IsClosed = true;
                    return;
                }
                UserId = msg.user_id;
                Send(new Chat_SC_NoticeChatConfig_Msg { data = mServer.ChatConfig });
                Send(new Chat_SC_BasePlayerInfo_Msg());
                Send(new Chat_SC_ServerConfig_Msg { robot = mServer.RobotConfig, redpack = mServer.RedpackConfig });
                Send(new Chat_SC_VipConfig_Msg { data = mServer.VipConfig });
                Send(new Chat_SC_FeeEmojiConfig_Msg { data = mServer.FeeEmojiConfig });
            }

            /// <summary>Numbers, signs and (above id 255) ciphers the message, and queues its line.</summary>
            private void Send(ChatMessage msg)
            {
                msg.msg_sn = ++mSendSn;
                if (mServerKey != null) msg.BuildMsgSign(mServerKey);
                string text = msg.EncodeToString();
                mOutput.Append(msg.msg_id > 255 ? ChatWire.CaesarEncrypt(text, mServerKey) : text);
            }
        }
    }
}
