/*
 * Acts as the hub for chat traffic. Incoming server messages are filtered, converted into
 * ChatMsgStruct, routed to the world or private store, and reported through events. Outgoing
 * messages and history requests go through the chat socket. Per-conversation history-pull state
 * lives in a dictionary keyed by remote user id, with 0 for world chat; PullHistoryMsg sets it and
 * OnPushHistoryEnd clears it. While it is set, incoming messages are treated as history, which
 * changes how they are stored and whether effects play. Start must run before anything that
 * touches the world or private stores. ChatFriendOfflineSender builds the push notice for offline
 * friends, and DataWorldChat keeps the world message list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Clone.Core.App.Backend;
using Clone.Core.App.Clock;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Data;

/// <summary>
/// Flattened form of a server message. windowChannel and the two effect flags are filled in after
/// conversion by the stores and SetIsPlayTextEff.
/// </summary>
public sealed class ChatMsgStruct
{
    public long receiverId;
    public long speakId;
    public long msgSn;
    public long speakTime;
    public long receivedAtSeconds;
    public Chat_EChatMsgType msgType;
    public string? chatContent;
    public Chat_EChatChannel channel;
    public int windowChannel;
    public bool isPlayTextEff;
    public bool isPlayScreenEff;
}

/// <summary>
/// SetConfig overwrites only the server-provided fields. INPUT_MAX_LENGTH, WORLD_CHAT_MAX_LENGTH,
/// PRIVATE_CHAT_MAX_LENGTH and LONG_STR_CD_LEN keep the defaults shown.
/// </summary>
public sealed class ChatConfig
{
    public int INPUT_MAX_LENGTH = 160;
    public int PRIVATE_PLAYER_MAX_LENGTH = 20;
    public int WORLD_CHAT_MAX_LENGTH = 200;
    public int PRIVATE_CHAT_MAX_LENGTH = 200;
    public int LONG_STR_CD_LEN = 100;
    public int WORLD_CHAT_CD;
    public int WORLD_CHAT_LONG_CD;
    public int PRIVATE_CHAT_CD;
    public int PRIVATE_CHAT_LONG_CD;
    public int VIP_CHAT_LIMIT_WORLD;
    public int VIP_CHAT_LIMIT_PRIVATE;
    public int CHAT_ON_WORLD_VOICE;

    public void SetConfig(Chat_ChatConfig c)
    {
        VIP_CHAT_LIMIT_WORLD = c.chat_on_world_vip_level_limit;
        VIP_CHAT_LIMIT_PRIVATE = c.chat_on_private_vip_level_limit;
        WORLD_CHAT_CD = c.chat_on_world_cd;
        WORLD_CHAT_LONG_CD = c.chat_on_world_speak_long_cd;
        PRIVATE_CHAT_CD = c.chat_on_private_cd;
        PRIVATE_CHAT_LONG_CD = c.chat_on_private_speak_long_cd;
        PRIVATE_PLAYER_MAX_LENGTH = c.chat_max_private_record_count;
        CHAT_ON_WORLD_VOICE = c.chat_on_world_voice;
    }

    /// <summary>
    /// Returns true only for the exact value 1.
    /// </summary>
    public bool IsOpenWorldVoice() => CHAT_ON_WORLD_VOICE == 1;
}

public sealed class ChatWindowData
{
    public readonly DataChatRedpackMgr redpackMgr;

    public readonly LuaEvent<ChatMsgStruct, bool> onAddChat = new();
    public readonly LuaEvent onGetHistoryComplete = new();
    public readonly LuaEvent<long, int> onAddPrivate = new();
    public readonly LuaEvent<int, int> onMovePlayerToFirst = new();
    public readonly LuaEvent<bool> onStartPrivate = new();
    public readonly LuaEvent<long> onChangeCurPrivate = new();
    public readonly LuaEvent<int> onRemovePrivate = new();
    public readonly LuaEvent<int> onSwitchPageWindow = new();

    public readonly ChatConfig config = new();
    readonly ChatContext mCtx;
    /// <summary>
    /// Value true means a history pull is in flight for that conversation. A missing key reads as
    /// not pulling.
    /// </summary>
    readonly Dictionary<long, bool> mIsPullHistoryDic = new();
    DataPrivateChat? mPrivateData;
    DataWorldChat? mWorldData;
    int mCurWindowChannel;

    public ChatWindowData(ChatContext ctx)
    {
        mCtx = ctx;
        redpackMgr = new DataChatRedpackMgr(ctx);
    }

    /// <summary>
    /// Seeds world chat as pulling, so world messages count as history until OnPushHistoryEnd
    /// clears key 0. The stores are rebuilt on every call.
    /// </summary>
    public void Start()
    {
        mIsPullHistoryDic.Clear();
        mIsPullHistoryDic[0] = true;
        mPrivateData = new DataPrivateChat(mCtx);
        mWorldData = new DataWorldChat(mCtx);
        mPrivateData.Start();
        mWorldData.Start();
    }

    /// <summary>
    /// The private case reads the flag of whichever private conversation is current, not the
    /// message's sender.
    /// </summary>
    public bool IsPullHistory(Chat_EChatChannel channel) => channel switch
    {
        Chat_EChatChannel.World => mIsPullHistoryDic.TryGetValue(0L, out var v) && v,
        Chat_EChatChannel.Private => mIsPullHistoryDic.TryGetValue(mPrivateData!.GetCurPrivateId(), out var v) && v,
        _ => false,
    };

    public DataPrivateChat GetPrivateData() => mPrivateData!;

    public DataWorldChat GetWorldData() => mWorldData!;

    public int GetCurWindowChannel() => mCurWindowChannel;

    public void SetCurWindowChannel(int channel)
    {
        mCurWindowChannel = channel;
        // The event fires even when the channel value is unchanged.
        onSwitchPageWindow.Invoke(channel);
    }

    public long GetCurPrivateId() => mPrivateData!.GetCurPrivateId();

    /// <summary>
    /// Rejects channel 0, voice and paid-emoji messages, and any channel or type value that the
    /// enums do not define.
    /// </summary>
    bool ThisMsgCanHandle(Chat_ChatMsg msg)
    {
        if (msg.chat_channel == 0)
        {
            return false;
        }

        if (msg.chat_msg_type == Chat_EChatMsgType.Voice)
        {
            return false;
        }

        if (msg.chat_msg_type == Chat_EChatMsgType.FeeEmoji)
        {
            return false;
        }

        if (!Enum.IsDefined(typeof(Chat_EChatChannel), msg.chat_channel))
        {
            return false;
        }

        if (!Enum.IsDefined(typeof(Chat_EChatMsgType), msg.chat_msg_type))
        {
            return false;
        }

        return true;
    }

    public void PushChatMsg(Chat_ChatMsg msg)
    {
        if (!ThisMsgCanHandle(msg))
        {
            mCtx.Host.Log("聊天处理不了:" + ((int)msg.chat_msg_type));
            return;
        }

        var channel = msg.chat_channel;
        var canRecord = true;
        // The other party is the receiver when this user spoke, otherwise the speaker.
        var otherPlayer = msg.speaker.user_id == mCtx.Host.SelfUserId ? msg.receiver : msg.speaker;
        var isPullHistory = IsPullHistory(channel);
        // During a history pull the channel is passed as -1.
        mCtx.Players.UpdateInfo4Chat(otherPlayer, isPullHistory ? -1 : (int)channel, isPullHistory);
        // The red-pack manager sees the message before RedpackThanks is rewritten to Word, so it
        // still receives the original type.
        redpackMgr.PushChatMsg(msg, isPullHistory);
        if (msg.chat_msg_type == Chat_EChatMsgType.RedpackThanks)
        {
            msg.chat_msg_type = Chat_EChatMsgType.Word;
        }

        var msgStruct = TranslateMsgStruct(msg);
        if (channel == Chat_EChatChannel.World)
        {
            // When world chat is closed the store is not called at all, and the message is not
            // recorded.
            canRecord = mCtx.Host.IsWorldChatOpen && mWorldData!.PushWordChatMsg(msgStruct);
        }
        else if (channel == Chat_EChatChannel.Private)
        {
            // A banned other party short-circuits before the private store is touched. Channels
            // other than world and private keep canRecord true without being stored.
            canRecord = !mCtx.Friends.GetMgrBans().IsBanPlayer(otherPlayer.user_id) && mPrivateData!.PushPrivateChatMsg(msgStruct);
        }

        // Effect flags are set even when the message is not recorded.
        SetIsPlayTextEff(msgStruct);
        if (canRecord)
        {
            onAddChat.Invoke(msgStruct, isPullHistory);
        }
    }

    public bool PullHistoryMsg(Chat_EChatChannel channel, long remoteId = 0L)
    {
        // A serial of -1 means no older history. In that case, or while a pull is already in
        // flight, listeners still get onGetHistoryComplete so any waiting UI can finish.
        var minSn = GetHistoryMsgSn(channel);
        if (minSn < 0L || IsPullHistory(channel))
        {
            onGetHistoryComplete.Invoke();
            return false;
        }

        var pullMsg = new Chat_CS_PullChatList_Cmd
        {
            auth_token = mCtx.Host.Token,
            user_id = (int)mCtx.Host.SelfUserId,
        };
        pullMsg.data.min_chat_msg_sn = (int)minSn;
        pullMsg.data.chat_channel = channel;
        pullMsg.data.this_user_id = (int)mCtx.Host.SelfUserId;
        if (channel != Chat_EChatChannel.World)
        {
            // For private chat a remoteId of 0 means the current conversation.
            if (remoteId == 0L)
            {
                remoteId = mPrivateData!.GetCurPrivateId();
            }

            pullMsg.data.remote_user_id = (int)remoteId;
        }

        // The pull flag is set only when the send succeeds. The method returns true once the
        // request is built, whatever Send returned.
        var result = Send(pullMsg);
        if (result)
        {
            if (channel != Chat_EChatChannel.World)
            {
                mIsPullHistoryDic[pullMsg.data.remote_user_id] = true;
            }
            else
            {
                mIsPullHistoryDic[0L] = true;
            }
        }

        return true;
    }

    long GetHistoryMsgSn(Chat_EChatChannel channel) =>
        channel == Chat_EChatChannel.World ? mWorldData!.GetWorldHistoryMsgSn() : mPrivateData!.GetPrivateHistoryMsgSn();

    public void OnPushHistoryEnd(bool isEnd, Chat_EChatChannel channel, long endId)
    {
        // The flag for endId is cleared on every call, whether or not isEnd is set. For world
        // pulls this relies on endId being 0, the key that PullHistoryMsg set.
        mIsPullHistoryDic[endId] = false;
        if (channel == Chat_EChatChannel.World)
        {
            if (isEnd)
            {
                mWorldData!.SetIsHasHistory(false);
            }
        }
        else if (channel == Chat_EChatChannel.Private)
        {
            if (isEnd)
            {
                // For private chat, exhausted history is stored on the remote player's info rather
                // than in a store.
                mCtx.Players.SetHasHistory(endId, false);
            }
        }

        onGetHistoryComplete.Invoke();
    }

    ChatMsgStruct TranslateMsgStruct(Chat_ChatMsg msg)
    {
        var msgStruct = new ChatMsgStruct
        {
            receiverId = msg.receiver.user_id,
            speakId = msg.speaker.user_id,
            msgSn = msg.chat_msg_sn,
            speakTime = msg.speak_time,
            receivedAtSeconds = ServerTime.FloorSeconds(mCtx.ServerClock),
            msgType = msg.chat_msg_type,
            chatContent = msg.chat_content,
            channel = msg.chat_channel,
        };

        // Only Word messages are sanitised. Other types keep their content as received.
        if (msgStruct.msgType == Chat_EChatMsgType.Word)
        {
            msgStruct.chatContent = SafeTranslateContent(msgStruct.chatContent);
        }

        return msgStruct;
    }

    /// <summary>
    /// Captures the digits after "&lt;size=", including any leading whitespace, so the replacement
    /// below can rebuild the exact text that was matched.
    /// </summary>
    static readonly Regex SizeTag = new(@"<size=([ \t\n\x0B\f\r]*[0-9]+)", RegexOptions.CultureInvariant);
    static readonly char[] LuaSpace = new[] { ' ', '\t', '\n', '\v', '\f', '\r' };

    // Strips `<size=N...>` tags whose N lies outside 10..60.
    public static string? SafeTranslateContent(string? chatContent)
    {
        if (chatContent == null)
        {
            return null;
        }

        var result = chatContent;
        foreach (Match match in SizeTag.Matches(chatContent))
        {
            var number = match.Groups[1].Value;
            if (!double.TryParse(number.TrimStart(LuaSpace), System.Globalization.NumberStyles.None,
                    System.Globalization.CultureInfo.InvariantCulture, out var size))
            {
                // Digits that will not parse count as infinite, so that tag is stripped.
                size = double.PositiveInfinity;
            }

            if (size > 60d || size < 10d)
            {
                result = Regex.Replace(result, $"<size={Regex.Escape(number)}" + @"[\s\S]*?>", "");
            }
        }

        return result;
    }

    void SetIsPlayTextEff(ChatMsgStruct msg)
    {
        var windowActive = mCtx.Host.IsWindowActive("ChatWindow");
        var curChannel = GetCurWindowChannel();
        var isPullHistory = IsPullHistory(msg.channel);
        var isWordMsg = msg.msgType == Chat_EChatMsgType.Word;
        // Both effects require the chat window to be active, the message to belong to the shown
        // channel, and no pull in flight. Word messages get the text effect and all others the
        // screen effect, so at most one flag is true.
        msg.isPlayTextEff = windowActive && curChannel == msg.windowChannel && !isPullHistory && isWordMsg;
        msg.isPlayScreenEff = windowActive && curChannel == msg.windowChannel && !isPullHistory && !isWordMsg;
    }

    public bool Send(ChatMessage msg)
    {
        if (!mCtx.Socket.TestOpenChat(true))
        {
            return false;
        }

        return mCtx.Socket.SendChatMsg(msg);
    }

    public void CheckCacheBuffer<T>(List<T> list)
    {
        // Invalid is not World, so this limit is PRIVATE_CHAT_MAX_LENGTH.
        var cacheMax = GetCacheMaxLength(Chat_EChatChannel.Invalid);
        // Trimming waits for 300 extra entries and then cuts back to the limit. Example: with a
        // limit of 200, a list of 501 loses its 301 oldest front entries.
        if (list.Count > cacheMax + 300)
        {
            list.RemoveRange(0, list.Count - cacheMax);
        }
    }

    public void CheckCache<T>(List<T> list, Chat_EChatChannel channel)
    {
        var cacheMax = GetCacheMaxLength(channel);
        if (list.Count > cacheMax)
        {
            // Unlike CheckCacheBuffer, this trims to the limit on every call that exceeds it.
            list.RemoveRange(0, list.Count - cacheMax);
        }
    }

    int GetCacheMaxLength(Chat_EChatChannel channel) =>
        channel == Chat_EChatChannel.World ? config.WORLD_CHAT_MAX_LENGTH : config.PRIVATE_CHAT_MAX_LENGTH;

    public bool HasHistoryMsg(Chat_EChatChannel channel)
    {
        var isPull = IsPullHistory(channel);
        // GetHistoryMsgSn can permanently switch off world history as a side effect, so calling
        // this is not free of state changes.
        var minSn = GetHistoryMsgSn(channel);
        return !((minSn < 0L) || isPull);
    }

    public bool SendChatMsg(Chat_EChatMsgType msgType, string content)
    {
        var center = mCtx;
        long receiverId = 0L;
        var curWindowChannel = mCurWindowChannel;
        var channel = Chat_EChatChannel.Private;
        // Window channel 3 is world chat. Every other value sends privately to the current
        // conversation.
        if (curWindowChannel == 3)
        {
            channel = Chat_EChatChannel.World;
        }
        else
        {
            receiverId = GetCurPrivateId();
        }

        if (!TxtPicShare.CheckCanSend(center, channel, content, receiverId))
        {
            return false;
        }

        var ret = TxtPicShare.SendLobbyChat(center, channel, msgType, content, receiverId);
        if (ret)
        {
            // The send time is stored in whole seconds, either on the receiver's chat info
            // (created if it is missing) or in the world store.
            var sendTime = center.NowMs() / 1000L;
            if (curWindowChannel != 3)
            {
                var player = center.Players.GetInfo(receiverId) ?? center.Players.GetOrCreateInfo(receiverId, out _);
                player.chatInfo.sendChatTime = sendTime;
            }
            else
            {
                mWorldData!.SetSendTime(sendTime);
            }

            ChatFriendOfflineSender.Send(center, channel, msgType, content, receiverId);
        }
        else
        {
            center.Host.ShowTips(center.Host.Translate("发送失败"));
        }

        return ret;
    }

    public void SendPlayerSceneChangeCmd()
    {
        if (!mCtx.Socket.IsOpenChat())
        {
            return;
        }

        var cmd = new Chat_CS_PlayerSceneChange_Cmd
        {
            scene_id = mCtx.Host.IsLobby ? 1 : 2,
        };
        var ret = Send(cmd);
        mCtx.Host.Log("send player scene " + cmd.scene_id + " ret " + ret);
    }
}

// Sends an offline-message notice to a friend who is not online.
public static class ChatFriendOfflineSender
{
    public static void Send(ChatContext ctx, Chat_EChatChannel channel, Chat_EChatMsgType msgType, string? content, long receiverId)
    {
        var isFriend = ctx.Friends.GetMgrFriends().IsFriend(receiverId);
        var isFriendOnline = ctx.Friends.GetMgrFriends().IsFriendOnline(receiverId);
        // A notice goes out only for private messages to a friend who is offline, and only when
        // the host implements IChatHostServices.
        if ((channel != Chat_EChatChannel.Private || !isFriend) || isFriendOnline)
        {
            return;
        }

        if (ctx.Host is not IChatHostServices host)
        {
            return;
        }

        host.SendFriendOfflineMsg(
            receiverId,
            BuildSendFriendMsg(ctx, msgType, content, receiverId),
            msgType == Chat_EChatMsgType.GameShare ? 2 : 1);
    }

    // selfId = the receiver, friendId = self.
    public static string BuildSendFriendMsg(ChatContext ctx, Chat_EChatMsgType msgType, string? content, long receiverId)
    {
        var self = ctx.Host.SelfInfo;
        // The data object is serialised to a string and nested as the "data" field, so the outer
        // JSON carries it double-encoded. Missing self info gives an empty title and icon.
        var data = new JsonObject()
            .Add("chatContent", content)
            .Add("chatMsgType", (int)msgType)
            .Add("friendId", ctx.Host.SelfUserId)
            .Add("friendIcon", self?.avatarUrl ?? "")
            .Add("selfId", receiverId);
        var body = new JsonObject()
            .Add("title", self?.nickName ?? "")
            .Add("body", GetSendBody(ctx, msgType, content))
            .Add("data", Json.Serialize(data));
        return Json.Serialize(body);
    }

    /// <summary>
    /// Word messages pass their raw content as the body. Other types send a translated fixed text,
    /// with a generic text for unlisted types.
    /// </summary>
    static string? GetSendBody(ChatContext ctx, Chat_EChatMsgType msgType, string? content) => msgType switch
    {
        Chat_EChatMsgType.Emoji => ctx.Host.Translate("表情消息"),
        Chat_EChatMsgType.Voice => ctx.Host.Translate("语音消息"),
        Chat_EChatMsgType.GameShare => ctx.Host.Translate("我创建了一个domino房间，快来和我一起玩"),
        Chat_EChatMsgType.Word => content,
        _ => ctx.Host.Translate("您有一条新消息"),
    };
}

/// <summary>
/// Holds world messages oldest first. History is inserted at the front and live messages appended
/// at the back. mWorldMinSn tracks the oldest serial seen, which is used for the next pull; -1
/// means none is known yet.
/// </summary>
public sealed class DataWorldChat
{
    readonly ChatContext mCtx;
    List<ChatMsgStruct>? mWorldChatList;
    long mWorldMinSn;
    bool mIsHaveWordHistory;
    long mLastWorldSendTime;

    public readonly LuaEvent<List<ChatMsgStruct>> onRefreshMsg = new();

    public DataWorldChat(ChatContext ctx) => mCtx = ctx;

    public void Start()
    {
        mWorldChatList = new List<ChatMsgStruct>();
        mWorldMinSn = -1L;
        mIsHaveWordHistory = true;
        mLastWorldSendTime = 0L;
        mCtx.Friends.GetMgrBans().onItem.AddLuaCB(OnBanChanged);
    }

    public void SetIsHasHistory(bool v) => mIsHaveWordHistory = v;

    public bool GetIsHasHistory() => mIsHaveWordHistory;

    public void SetSendTime(long v) => mLastWorldSendTime = v;

    public long GetSendTime() => mLastWorldSendTime;

    /// <summary>
    /// Returns -1 when no more history is available. A full list, or no known serial, turns history
    /// off for good until Start runs again. Example: with a limit of 200 and 200 stored messages,
    /// the result is -1 and the flag becomes false.
    /// </summary>
    public long GetWorldHistoryMsgSn()
    {
        var minSn = -1L;
        if (mIsHaveWordHistory)
        {
            if (mWorldChatList!.Count >= mCtx.ChatData.config.WORLD_CHAT_MAX_LENGTH)
            {
                mIsHaveWordHistory = false;
            }
            else if (mWorldMinSn != -1L)
            {
                minSn = mWorldMinSn;
            }
            else
            {
                mIsHaveWordHistory = false;
            }
        }

        return minSn;
    }

    public List<ChatMsgStruct> GetWorldChatList(bool needCheckLength = true)
    {
        if (needCheckLength)
        {
            mCtx.ChatData.CheckCache(mWorldChatList!, Chat_EChatChannel.World);
        }

        return mWorldChatList!;
    }

    public bool PushWordChatMsg(ChatMsgStruct msg)
    {
        var isPullHistory = mCtx.ChatData.IsPullHistory(Chat_EChatChannel.World);
        if (msg.channel == 0)
        {
            return false;
        }

        if (isPullHistory && mWorldChatList!.Count >= mCtx.ChatData.config.WORLD_CHAT_MAX_LENGTH)
        {
            return false;
        }

        // The first message accepted here seeds the oldest serial, even one from a banned speaker.
        if (mWorldMinSn == -1L)
        {
            mWorldMinSn = msg.msgSn;
        }

        if (mCtx.Friends.GetMgrBans().IsBanPlayer(msg.speakId))
        {
            if (isPullHistory)
            {
                // Banned messages are dropped, but during a pull the oldest serial still moves
                // back, so the next pull continues past them.
                mWorldMinSn = msg.msgSn;
            }

            return false;
        }

        msg.windowChannel = 3;
        if (isPullHistory)
        {
            mWorldMinSn = msg.msgSn;
            mWorldChatList!.Insert(0, msg);
        }
        else
        {
            // Compare against the last entry that is not a serial-0 award broadcast.
            ChatMsgStruct? prev = null;
            // Walks back past serial-0 award broadcasts. If every entry is one of them, prev ends
            // on the first entry, so an incoming serial-0 message is dropped.
            for (var i = mWorldChatList!.Count - 1; i >= 0; i--)
            {
                prev = mWorldChatList[i];
                if (prev.msgType != Chat_EChatMsgType.AwardBroadcast || prev.msgSn != 0L)
                {
                    break;
                }
            }

            // Example: with [..., sn 50 Word, sn 0 AwardBroadcast], an incoming sn 50 is treated
            // as a duplicate and rejected.
            if (prev != null && msg.msgSn == prev.msgSn)
            {
                return false;
            }

            mWorldChatList.Add(msg);
        }

        mCtx.ChatData.CheckCacheBuffer(mWorldChatList);
        return true;
    }

    /// <summary>
    /// Only additions to the ban list matter. Removals do not bring messages back.
    /// </summary>
    void OnBanChanged(int itemIndex, LocalBanPlayerStruct? st, bool isAdd)
    {
        if (!isAdd || st == null)
        {
            return;
        }

        // Iterating backwards keeps the remaining indices valid while messages from the newly
        // banned user are removed.
        for (var i = mWorldChatList!.Count - 1; i >= 0; i--)
        {
            if (mWorldChatList[i].speakId == st.userId)
            {
                mWorldChatList.RemoveAt(i);
            }
        }

        onRefreshMsg.Invoke(mWorldChatList);
    }
}
