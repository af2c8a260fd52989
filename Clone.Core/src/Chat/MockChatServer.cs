using System;
using System.Collections.Generic;
using System.Globalization;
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
    /// after a good auth pushes the newest world chat (as history), then the configs the client waits
    /// for (chat config, own base info, server, VIP and paid-emoji configs).
    /// <para>
    /// The server keeps what the players share: world chat and its history, private chats (kept as
    /// unread for a player who is not connected), friends and their applications, friend gifts, the
    /// friends whose chat a player forbade, and the open red packets. A request of one session may
    /// queue lines on another (a chat message, a friend's application, a gift, a friend coming
    /// online), so whoever carries the lines sends every session's output after each Receive and
    /// Close. Nothing here is thread-safe: a server serving several connections holds one lock around
    /// these calls.
    /// </para>
    /// </summary>
    public sealed class MockChatServer
    {
        /// <summary>How many messages a history pull (or the history pushed after auth) carries, and how many rows a list page has.</summary>
        public const int PageSize = 20;

        /// <summary>World chat the server keeps; older messages are dropped.</summary>
        public const int WorldHistoryMax = 200;

        private readonly Func<long, string, bool> mCheckToken;
        private readonly Random mRng;
        private readonly Func<long> mNowMs;
        private readonly List<Session> mSessions = new List<Session>();
        /// <summary>World chat, oldest first.</summary>
        private readonly List<Chat_ChatMsg> mWorld = new List<Chat_ChatMsg>();
        private int mWorldSn;
        /// <summary>Private chats by the two players (smaller id first), oldest first.</summary>
        private readonly Dictionary<(long, long), List<Chat_ChatMsg>> mPrivate = new Dictionary<(long, long), List<Chat_ChatMsg>>();
        private readonly Dictionary<long, Player> mPlayers = new Dictionary<long, Player>();
        private readonly List<Chat_RedpackMainInfo> mRedpacks = new List<Chat_RedpackMainInfo>();
        private int mRedpackCount;

        /// <param name="checkToken">(user id, auth token) → whether the token is that player's.</param>
        /// <param name="rng">Draws the server's exchange text.</param>
        /// <param name="nowMs">Unix milliseconds: the server time in the heartbeat answer, the times of messages and the gift day.</param>
        public MockChatServer(Func<long, string, bool> checkToken, Random rng = null, Func<long> nowMs = null)
        {
            mCheckToken = checkToken ?? throw new ArgumentNullException(nameof(checkToken));
            mRng = rng ?? new Random();
            mNowMs = nowMs ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            // The client's own default, so a server left as it is keeps the client's private list length.
            ChatConfig.chat_max_private_record_count = new ChatConfig().PRIVATE_PLAYER_MAX_LENGTH;
            // One row, VIP level 0, which the client falls back to for every level: 240 friends and 20
            // stored gifts, the friend window's own fallback and counter.
            VipConfig.data_array.Add(new Chat_VipConfig
            {
                vip_level = 0,
                friend_max = 240,
                apply_max = 50,
                gift_storage_max = 20,
                day_gift_give_max = 20,
                day_gift_claim_max = 20,
                gift_JQ = 1000,
                gift_user_JQ_max = int.MaxValue,
            });
        }

        /// <summary>Pushed after auth (Chat_SC_NoticeChatConfig_Msg): cooldowns, VIP limits, the private list length.</summary>
        public Chat_ChatConfig ChatConfig { get; } = new Chat_ChatConfig();

        /// <summary>Pushed after auth (Chat_SC_ServerConfig_Msg).</summary>
        public Chat_RobotConfig RobotConfig { get; } = new Chat_RobotConfig();
        public Chat_RedpackConfig RedpackConfig { get; } = new Chat_RedpackConfig();

        /// <summary>Pushed after auth (Chat_SC_VipConfig_Msg, Chat_SC_FeeEmojiConfig_Msg); the friend and gift limits are its level-0 row.</summary>
        public Chat_VipConfigArray VipConfig { get; } = new Chat_VipConfigArray();
        public Chat_FeeEmojiConfigArray FeeEmojiConfig { get; } = new Chat_FeeEmojiConfigArray();

        /// <summary>A player's nick name, from the account server; null for no such player (a private message to them is refused).</summary>
        public Func<long, string> NickNameOf { get; set; } = id => id.ToString(CultureInfo.InvariantCulture);

        /// <summary>The agent the players come in through; the client skips a player card without one.</summary>
        public int AgentId { get; set; }

        /// <summary>(user id, JQ): a player claimed friend gifts holding this much gold.</summary>
        public Action<long, long> GoldClaimed { get; set; }

        /// <summary>The sessions opened so far, closed ones included.</summary>
        public IReadOnlyList<Session> Sessions { get { return mSessions; } }

        /// <summary>A client has connected: its session, which waits for the key exchange.</summary>
        public Session Open()
        {
            var session = new Session(this);
            mSessions.Add(session);
            return session;
        }

        /// <summary>Whether the player has an authenticated session open.</summary>
        public bool IsOnline(long userId)
        {
            foreach (Session s in mSessions)
            {
                if (s.UserId == userId && !s.IsClosed) return true;
            }
            return false;
        }

        /// <summary>
        /// The player sent a red packet: it stays open (listed in every red-packet history pull) and
        /// is announced in world chat, whose message content is the packet's id. Returns the id.
        /// </summary>
        public string OpenRedpack(long senderUserId, string text)
        {
            mRedpackCount++;
            string id = "rp" + mRedpackCount.ToString(CultureInfo.InvariantCulture);
            mRedpacks.Add(new Chat_RedpackMainInfo { send_player_info = Card(senderUserId), redpack_id = id, redpack_text = text ?? "" });
            PostWorld(senderUserId, Chat_EChatMsgType.Redpack, id);
            return id;
        }

        private int Now { get { return (int)(mNowMs() / 1000); } }

        private Player P(long userId)
        {
            if (!mPlayers.TryGetValue(userId, out Player p))
            {
                p = new Player();
                mPlayers[userId] = p;
            }
            // The daily gift counts start again each UTC day.
            long day = mNowMs() / 86400000L;
            if (p.Day != day)
            {
                p.Day = day;
                p.GiftedToday.Clear();
                p.ClaimedToday = 0;
            }
            return p;
        }

        private Chat_VipConfig Limits { get { return VipConfig.data_array.Count > 0 ? VipConfig.data_array[0] : new Chat_VipConfig(); } }

        /// <summary>The player as another player sees them: name, agent, online state.</summary>
        private Chat_PlayerInfo Card(long userId)
        {
            return new Chat_PlayerInfo
            {
                user_id = (int)userId,
                nick_name = NickNameOf(userId) ?? "",
                agent_id = AgentId,
                online_state = IsOnline(userId) ? 1 : 0,
                last_online_time = P(userId).LastOnlineTime,
            };
        }

        /// <summary>A friend's card in the viewer's friend list: gift_state 0 while the viewer may still give them a gift today.</summary>
        private Chat_PlayerInfo FriendCard(long viewerId, long friendId)
        {
            Chat_PlayerInfo card = Card(friendId);
            card.gift_state = P(viewerId).GiftedToday.Contains(friendId) ? 1 : 0;
            return card;
        }

        /// <summary>Queues the message on every open session of the player.</summary>
        private void To(long userId, ChatMessage msg)
        {
            foreach (Session s in mSessions)
            {
                if (s.UserId == userId && !s.IsClosed) s.Send(msg);
            }
        }

        private void PostWorld(long speakerId, Chat_EChatMsgType type, string content)
        {
            var msg = new Chat_ChatMsg
            {
                speaker = Card(speakerId),
                chat_msg_sn = ++mWorldSn,
                chat_msg_type = type,
                chat_content = content,
                chat_origin_content = content,
                chat_channel = Chat_EChatChannel.World,
                speak_time = Now,
            };
            mWorld.Add(msg);
            if (mWorld.Count > WorldHistoryMax) mWorld.RemoveAt(0);
            foreach (Session s in mSessions)
            {
                if (s.IsAuthed && !s.IsClosed) s.Send(new Chat_SC_NoticeChat_Msg { data = msg });
            }
        }

        /// <summary>The session's player came online or went: their friends who are connected are told.</summary>
        private void TellFriendsOnline(long userId, bool online)
        {
            if (!online) P(userId).LastOnlineTime = Now;
            foreach (long friend in P(userId).Friends)
            {
                To(friend, new Chat_SC_PlayerOnline_Msg { data = FriendCard(friend, userId), state = online ? 1 : 0 });
            }
        }

        /// <summary>What the server keeps of one player.</summary>
        private sealed class Player
        {
            public readonly HashSet<long> Friends = new HashSet<long>();
            /// <summary>Friends whose private chat this player forbade: it is not delivered to them.</summary>
            public readonly HashSet<long> Forbidden = new HashSet<long>();
            /// <summary>Applications to this player waiting for an answer, oldest first.</summary>
            public readonly List<Chat_ApplyPlayerInfo> Applies = new List<Chat_ApplyPlayerInfo>();
            /// <summary>Players whose private messages came while this player was away and are not read yet.</summary>
            public readonly List<long> UnreadFrom = new List<long>();
            /// <summary>Friends whose gift waits to be claimed, oldest first.</summary>
            public readonly List<long> Gifts = new List<long>();
            /// <summary>Friends this player gave a gift to today.</summary>
            public readonly HashSet<long> GiftedToday = new HashSet<long>();
            public int ClaimedToday;
            public long Day = -1;
            public int LastOnlineTime;

            public Chat_ApplyPlayerInfo ApplyFrom(long userId)
            {
                return Applies.Find(a => a.user_id == userId);
            }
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

            private Player Me { get { return mServer.P(UserId); } }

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

            /// <summary>The client is gone (or the server is done with it); its friends learn when the player's last session goes.</summary>
            public void Close()
            {
                if (IsClosed) return;
                IsClosed = true;
                if (IsAuthed && !mServer.IsOnline(UserId)) mServer.TellFriendsOnline(UserId, false);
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
                // The rest is a player's business: taken only after a good auth.
                if (!IsAuthed) return;
                switch (msg)
                {
                    case Chat_CS_SendChat_Cmd send:
                        OnSendChat(send.data);
                        break;
                    case Chat_CS_PullChatList_Cmd pull:
                        OnPullChatList(pull.data);
                        break;
                    case Chat_CS_PullUnReadPrivateChannel_Cmd _:
                        var unread = new Chat_SC_NoticeUnReadPrivateChannel_Rst();
                        foreach (long from in Me.UnreadFrom) unread.data.data_array.Add(mServer.Card(from));
                        unread.data.page_count = 1;
                        Send(unread);
                        break;
                    case Chat_CS_FriendBindInfo_Cmd bind:
                        OnFriendOp(bind.data);
                        break;
                    case Chat_CS_PullAllFriend_Cmd pullFriends:
                        var friends = new Chat_SC_PullAllFriend_Rst { page = pullFriends.page, max_limit = mServer.Limits.friend_max };
                        friends.data.page_count = 1;
                        foreach (long f in Page(new List<long>(Me.Friends), pullFriends.page, out friends.total, out friends.count))
                        {
                            friends.data.data_array.Add(mServer.FriendCard(UserId, f));
                        }
                        Send(friends);
                        break;
                    case Chat_CS_PullFriendApply_Cmd pullApplies:
                        var applies = new Chat_SC_PullFriendApply_Rst { page = pullApplies.page };
                        applies.data.page_count = 1;
                        foreach (Chat_ApplyPlayerInfo a in Page(Me.Applies, pullApplies.page, out applies.total, out applies.count))
                        {
                            a.player_info = mServer.Card(a.user_id);
                            applies.data.data_array.Add(a);
                        }
                        Send(applies);
                        break;
                    case Chat_CS_GiveFriendGift_Cmd give:
                        OnGiveGift(give.friend_user_id);
                        break;
                    case Chat_CS_PullFriendGift_Cmd pullGifts:
                        var gifts = new Chat_SC_PullFriendGift_Rst { page = pullGifts.page, max_limit = mServer.Limits.gift_storage_max };
                        gifts.data.page_count = 1;
                        foreach (long g in Page(Me.Gifts, pullGifts.page, out gifts.total, out gifts.count))
                        {
                            gifts.data.data_array.Add(mServer.Card(g));
                        }
                        Send(gifts);
                        break;
                    case Chat_CS_ClaimSingleGift_Cmd claim:
                        var single = new Chat_SC_ClaimSingleGift_Rst();
                        single.code = Claim(Me.Gifts.Contains(claim.friend_user_id) ? new List<long> { claim.friend_user_id } : new List<long>(), single.claim_ids, out single.JQ);
                        Send(single);
                        break;
                    case Chat_CS_ClaimAllGift_Cmd _:
                        var all = new Chat_SC_ClaimAllGift_Rst();
                        all.code = Claim(new List<long>(Me.Gifts), all.claim_ids, out all.JQ);
                        Send(all);
                        break;
                    case Chat_CS_ForbiddenFriendChat_Cmd forbid:
                        // friend_state -1 forbids, 0 allows again; only a friend's is kept here, a
                        // stranger's ban stays on the client.
                        long friendId = forbid.friend_user_id;
                        if (forbid.friend_state == -1 && Me.Friends.Contains(friendId)) Me.Forbidden.Add(friendId);
                        else Me.Forbidden.Remove(friendId);
                        Send(new Chat_SC_ForbiddenFriendChat_Rst { code = Chat_EResponseCode.Success, friend_user_id = forbid.friend_user_id, friend_state = forbid.friend_state });
                        break;
                    case Chat_CS_PullRedpackHistory_Cmd _:
                        var history = new Chat_SC_RedpackHistory_Rst();
                        history.redpack_arr.data_array.AddRange(mServer.mRedpacks);
                        Send(history);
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
                if (!ok)
                {
                    Send(rst);
                    IsClosed = true;
                    return;
                }
                bool wasOnline = mServer.IsOnline(msg.user_id);
                UserId = msg.user_id;
                rst.data.unread_private_chat = Me.UnreadFrom.Count;
                Send(rst);
                // The newest world chat, newest first: the client takes what comes before the chat
                // config as history, and pulls older pages from the oldest it got.
                List<Chat_ChatMsg> world = mServer.mWorld;
                for (int i = world.Count - 1; i >= 0 && i >= world.Count - PageSize; i--)
                {
                    Send(new Chat_SC_NoticeChat_Msg { data = world[i] });
                }
                Send(new Chat_SC_NoticeChatConfig_Msg { data = mServer.ChatConfig });
                var info = new Chat_SC_BasePlayerInfo_Msg
                {
                    total_friends = Me.Friends.Count,
                    day_gift_claim = Me.ClaimedToday,
                    history_apply = Me.Applies.Count,
                    history_gift = Me.Gifts.Count,
                };
                foreach (long f in Me.Friends) info.friend_data.data_array.Add(mServer.FriendCard(UserId, f));
                info.friend_data.page_count = 1;
                Send(info);
                Send(new Chat_SC_ServerConfig_Msg { robot = mServer.RobotConfig, redpack = mServer.RedpackConfig });
                Send(new Chat_SC_VipConfig_Msg { data = mServer.VipConfig });
                Send(new Chat_SC_FeeEmojiConfig_Msg { data = mServer.FeeEmojiConfig });
                if (!wasOnline) mServer.TellFriendsOnline(UserId, true);
            }

            private void OnSendChat(Chat_SendChatCmd cmd)
            {
                if (cmd.chat_channel == Chat_EChatChannel.World)
                {
                    mServer.PostWorld(UserId, cmd.chat_msg_type, cmd.chat_content);
                    return;
                }
                if (cmd.chat_channel != Chat_EChatChannel.Private) return;
                long to = cmd.receiver_user_id;
                if (to == UserId)
                {
                    Code(Chat_EResponseCode.CanNotChatToSelf, 0);
                    return;
                }
                if (to <= 0 || mServer.NickNameOf(to) == null)
                {
                    Code(Chat_EResponseCode.PrivateChatNoReceiver, 0);
                    return;
                }
                List<Chat_ChatMsg> talk = Conversation(to);
                var msg = new Chat_ChatMsg
                {
                    speaker = mServer.Card(UserId),
                    receiver = mServer.Card(to),
                    chat_msg_sn = talk.Count + 1,
                    chat_msg_type = cmd.chat_msg_type,
                    chat_content = cmd.chat_content,
                    chat_origin_content = cmd.chat_content,
                    chat_channel = Chat_EChatChannel.Private,
                    speak_time = mServer.Now,
                };
                talk.Add(msg);
                mServer.To(UserId, new Chat_SC_NoticeChat_Msg { data = msg });
                // A player who forbade this friend's chat gets nothing; one who is away finds the
                // conversation unread when they come back.
                Player them = mServer.P(to);
                if (them.Forbidden.Contains(UserId)) return;
                if (mServer.IsOnline(to)) mServer.To(to, new Chat_SC_NoticeChat_Msg { data = msg });
                else if (!them.UnreadFrom.Contains(UserId)) them.UnreadFrom.Add(UserId);
            }

            /// <summary>
            /// A page of history older than min_chat_msg_sn (0: the newest), newest first, then the
            /// code that ends the page: the "history over" one when nothing older is left.
            /// </summary>
            private void OnPullChatList(Chat_PullChatListCmd cmd)
            {
                bool world = cmd.chat_channel == Chat_EChatChannel.World;
                long remote = cmd.remote_user_id;
                if (!world) Me.UnreadFrom.Remove(remote);
                List<Chat_ChatMsg> all = world ? mServer.mWorld : Conversation(remote);
                int sent = 0;
                int i = all.Count - 1;
                for (; i >= 0 && sent < PageSize; i--)
                {
                    if (cmd.min_chat_msg_sn > 0 && all[i].chat_msg_sn >= cmd.min_chat_msg_sn) continue;
                    Send(new Chat_SC_NoticeChat_Msg { data = all[i] });
                    sent++;
                }
                bool over = i < 0;
                Code(world ? (over ? Chat_EResponseCode.NoticeWorldChatHistoryEnd : Chat_EResponseCode.EndOfWorldChatHistory)
                           : (over ? Chat_EResponseCode.NoticePrivateChatHistoryEnd : Chat_EResponseCode.EndOfPrivateChatHistory),
                     world ? 0 : (int)remote);
            }

            private void OnFriendOp(Chat_SendFriendCmd cmd)
            {
                long other = cmd.receiver_user_id;
                Player them = mServer.P(other);
                Chat_EResponseCode code = Chat_EResponseCode.Success;
                switch (cmd.friend_operation_msg_type)
                {
                    case Chat_EFriendOperationMsgType.Apply:
                        if (other == UserId || mServer.NickNameOf(other) == null) code = Chat_EResponseCode.NoReceiver;
                        else if (Me.Friends.Contains(other)) code = Chat_EResponseCode.IsFriendNow;
                        else if (them.ApplyFrom(UserId) != null) code = Chat_EResponseCode.ApplyLockTime;
                        else if (them.Applies.Count >= mServer.Limits.apply_max) code = Chat_EResponseCode.FriendApplyIsFull;
                        else
                        {
                            them.Applies.Add(new Chat_ApplyPlayerInfo
                            {
                                user_id = (int)UserId,
                                apply_time = mServer.Now,
                                add_source = cmd.add_source,
                                add_content = cmd.add_content,
                            });
                            mServer.To(other, FriendNotice(other, cmd));
                            mServer.To(other, new Chat_SC_ApplyInfo_Msg { current_apply = them.Applies.Count });
                        }
                        break;
                    case Chat_EFriendOperationMsgType.Agree:
                        if (Me.ApplyFrom(other) == null) code = Chat_EResponseCode.ApplyNotExists;
                        else if (Me.Friends.Count >= mServer.Limits.friend_max) code = Chat_EResponseCode.MyFriendNumLimit;
                        else if (them.Friends.Count >= mServer.Limits.friend_max) code = Chat_EResponseCode.ThirdFriendNumLimit;
                        else
                        {
                            Me.Applies.Remove(Me.ApplyFrom(other));
                            Me.Friends.Add(other);
                            them.Friends.Add(UserId);
                            // An application the other way is answered by this one too.
                            if (them.ApplyFrom(UserId) != null) them.Applies.Remove(them.ApplyFrom(UserId));
                            mServer.To(other, FriendNotice(other, cmd));
                        }
                        break;
                    case Chat_EFriendOperationMsgType.Refuse:
                        if (Me.ApplyFrom(other) == null) code = Chat_EResponseCode.ApplyNotExists;
                        else Me.Applies.Remove(Me.ApplyFrom(other));
                        break;
                    case Chat_EFriendOperationMsgType.Delete:
                        if (!Me.Friends.Contains(other)) code = Chat_EResponseCode.IsNotFriend;
                        else
                        {
                            Me.Friends.Remove(other);
                            them.Friends.Remove(UserId);
                            Me.Forbidden.Remove(other);
                            them.Forbidden.Remove(UserId);
                            mServer.To(other, FriendNotice(other, cmd));
                        }
                        break;
                    default:
                        code = Chat_EResponseCode.SystemError;
                        break;
                }
                Send(new Chat_SC_FriendBindInfo_Rst { code = code, data = cmd });
            }

            /// <summary>This player's friend operation as the other player is told of it.</summary>
            private Chat_SC_FriendBindInfo_Msg FriendNotice(long other, Chat_SendFriendCmd cmd)
            {
                var notice = new Chat_SC_FriendBindInfo_Msg { friend_cmd = cmd };
                notice.data.speaker = mServer.FriendCard(other, UserId);
                notice.data.receiver = mServer.Card(other);
                notice.data.friend_operation_msg_type = cmd.friend_operation_msg_type;
                notice.data.speak_time = mServer.Now;
                return notice;
            }

            private void OnGiveGift(long friendId)
            {
                var rst = new Chat_SC_GiveFriendGift_Rst { data = Chat_EResponseCode.Success, param = (int)friendId };
                if (!Me.Friends.Contains(friendId)) rst.data = Chat_EResponseCode.IsNotFriend;
                else if (Me.GiftedToday.Contains(friendId)) rst.data = Chat_EResponseCode.TodayHasGiveGift;
                else if (Me.GiftedToday.Count >= mServer.Limits.day_gift_give_max) rst.data = Chat_EResponseCode.TodayGiveGiftMaxNumLimit;
                else
                {
                    Me.GiftedToday.Add(friendId);
                    // One gift per friend waits: a new one takes the old one's place at the end.
                    List<long> waiting = mServer.P(friendId).Gifts;
                    waiting.Remove(UserId);
                    waiting.Add(UserId);
                    if (waiting.Count > mServer.Limits.gift_storage_max) waiting.RemoveAt(0);
                    mServer.To(friendId, new Chat_SC_GiveFriendGift_Msg { data = mServer.Card(UserId) });
                }
                Send(rst);
            }

            /// <summary>Claims the gifts of these friends, as many as today's claims allow; the gold they hold goes to the player.</summary>
            private Chat_EResponseCode Claim(List<long> from, Chat_IntArray claimed, out int jq)
            {
                jq = 0;
                if (from.Count == 0) return Chat_EResponseCode.GiftNotExist;
                int left = mServer.Limits.day_gift_claim_max - Me.ClaimedToday;
                if (left <= 0) return Chat_EResponseCode.TodayClaimGiftLimit;
                foreach (long friend in from)
                {
                    if (claimed.data_array.Count == left) break;
                    Me.Gifts.Remove(friend);
                    claimed.data_array.Add((int)friend);
                }
                Me.ClaimedToday += claimed.data_array.Count;
                jq = claimed.data_array.Count * mServer.Limits.gift_JQ;
                mServer.GoldClaimed?.Invoke(UserId, jq);
                return Chat_EResponseCode.Success;
            }

            private List<Chat_ChatMsg> Conversation(long other)
            {
                var key = UserId < other ? (UserId, other) : (other, UserId);
                if (!mServer.mPrivate.TryGetValue(key, out List<Chat_ChatMsg> talk))
                {
                    talk = new List<Chat_ChatMsg>();
                    mServer.mPrivate[key] = talk;
                }
                return talk;
            }

            /// <summary>Rows of page <paramref name="page"/> (from 1), with the total and the page size; each answer is one message, its page 0 of 1.</summary>
            private static List<T> Page<T>(List<T> rows, int page, out int total, out int count)
            {
                total = rows.Count;
                count = PageSize;
                int from = Math.Max(0, (page - 1) * PageSize);
                return from < rows.Count ? rows.GetRange(from, Math.Min(PageSize, rows.Count - from)) : new List<T>();
            }

            private void Code(Chat_EResponseCode code, int param)
            {
                Send(new Chat_SC_NoticeResponseCode_Msg { data = code, param = param });
            }

            /// <summary>Numbers, signs and (above id 255) ciphers the message, and queues its line.</summary>
            internal void Send(ChatMessage msg)
            {
                msg.msg_sn = ++mSendSn;
                if (mServerKey != null) msg.BuildMsgSign(mServerKey);
                string text = msg.EncodeToString();
                mOutput.Append(msg.msg_id > 255 ? ChatWire.CaesarEncrypt(text, mServerKey) : text);
            }
        }
    }
}
