using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data;

/// <summary>
/// The private-channel twin of <see cref="DataWorldChat"/>: the conversations, newest first, in two
/// lists (friends on window channel 2, strangers on 1), the messages of each, the current and last
/// partners, and the unread red dots. List changes are told through the ChatWindowData events.
/// </summary>
public sealed class DataPrivateChat
{
    readonly ChatContext mCtx;
    readonly List<long> mFriendList = new();
    readonly List<long> mStrangerList = new();
    readonly Dictionary<long, List<ChatMsgStruct>> mChatLists = new();
    readonly Dictionary<long, long> mMinSn = new();
    long mCurPrivateId;
    long mLastPrivateId;
    long mLastFriendId;
    long mLastStrangerId;

    /// <summary>(userId, hasUnread); listeners treat id 0 as every row.</summary>
    public readonly LuaEvent<long, bool> onRedDotChangeEvent = new();

    public DataPrivateChat(ChatContext ctx) => mCtx = ctx;

    public void Start()
    {
        mFriendList.Clear();
        mStrangerList.Clear();
        mChatLists.Clear();
        mMinSn.Clear();
        mCurPrivateId = -1L;
        mLastPrivateId = -1L;
        mLastFriendId = -1L;
        mLastStrangerId = -1L;
    }

    bool IsFriend(long userId) => mCtx.Friends.GetMgrFriends().IsFriend(userId);

    static int WindowChannel(bool isFriend) => isFriend ? EWindowChatChannel.Friend : EWindowChatChannel.Private;

    public long GetCurPrivateId() => mCurPrivateId;

    /// <summary>Makes the partner current and remembers it as the last one of its list.</summary>
    public void SetCurPrivateId(long userId)
    {
        if (mCurPrivateId == userId)
        {
            return;
        }

        mCurPrivateId = userId;
        if (userId > 0L)
        {
            mLastPrivateId = userId;
            if (IsFriend(userId))
            {
                mLastFriendId = userId;
            }
            else
            {
                mLastStrangerId = userId;
            }
        }

        mCtx.ChatData.onChangeCurPrivate.Invoke(userId);
    }

    public void ClearCurPrivateId() => mCurPrivateId = -1L;

    /// <summary>Clears the current partner only when it is in the friends (or strangers) list.</summary>
    public void ClearCurPrivateId(bool isFriend)
    {
        if (GetPrivateList(isFriend).Contains(mCurPrivateId))
        {
            mCurPrivateId = -1L;
        }
    }

    public void ResetCurPrivateId() => ClearCurPrivateId();

    /// <summary>-1 when there is none.</summary>
    public long GetLastPrivateId() => mLastPrivateId;

    public long GetLastPrivateId(bool isFriend) => isFriend ? mLastFriendId : mLastStrangerId;

    /// <summary>The list's newest conversation becomes its last one.</summary>
    public void SetLastPrivate(bool isFriend)
    {
        var list = GetPrivateList(isFriend);
        var id = list.Count > 0 ? list[0] : -1L;
        if (isFriend)
        {
            mLastFriendId = id;
        }
        else
        {
            mLastStrangerId = id;
        }
    }

    public List<long> GetPrivateList(bool isFriend) => isFriend ? mFriendList : mStrangerList;

    public List<ChatMsgStruct> GetPrivateChatList(long userId)
    {
        if (!mChatLists.TryGetValue(userId, out var list))
        {
            return new List<ChatMsgStruct>();
        }

        mCtx.ChatData.CheckCache(list, Chat_EChatChannel.Private);
        return list;
    }

    /// <summary>Opens the conversation with this player: first in its list, current, and the chat window shown.</summary>
    public bool StartPrivateChat(long userId)
    {
        if (userId <= 0L || userId == mCtx.Host.SelfUserId)
        {
            return false;
        }

        var isFriend = IsFriend(userId);
        AddPrivate(userId, isFriend);
        SetCurPrivateId(userId);
        if (!mCtx.Host.IsWindowActive("ChatWindow"))
        {
            mCtx.Host.ShowWindow("ChatWindow");
        }

        mCtx.ChatData.onStartPrivate.Invoke(isFriend);
        return true;
    }

    public void RemovePrivate(long userId)
    {
        var isFriend = mFriendList.Contains(userId);
        var list = GetPrivateList(isFriend);
        var index = list.IndexOf(userId);
        if (index == -1)
        {
            return;
        }

        ReduceRedDot(userId, isFriend);
        list.RemoveAt(index);
        mChatLists.Remove(userId);
        mMinSn.Remove(userId);
        if (mCurPrivateId == userId)
        {
            mCurPrivateId = -1L;
        }

        if (mLastPrivateId == userId)
        {
            mLastPrivateId = -1L;
        }

        SetLastPrivate(isFriend);
        mCtx.ChatData.onRemovePrivate.Invoke(index);
    }

    public void ReduceRedDot(long userId, bool isFriend)
    {
        if (!mCtx.Players.GetHasUnread(userId))
        {
            return;
        }

        mCtx.Players.SetHasUnread(userId, false);
        mCtx.RedDots.ReduceCount(ChatRedDots.EChatTreeNodeType, isFriend ? ChatRedDots.ChatNode.Friend : ChatRedDots.ChatNode.Stranger);
        onRedDotChangeEvent.Invoke(userId, false);
    }

    void AddRedDot(long userId, bool isFriend)
    {
        if (mCtx.Players.GetHasUnread(userId))
        {
            return;
        }

        mCtx.Players.GetOrCreateInfo(userId, out _);
        mCtx.Players.SetHasUnread(userId, true);
        mCtx.RedDots.IncCount(ChatRedDots.EChatTreeNodeType, isFriend ? ChatRedDots.ChatNode.Friend : ChatRedDots.ChatNode.Stranger);
        onRedDotChangeEvent.Invoke(userId, true);
    }

    /// <summary>Puts the partner first in its list; the oldest beyond PRIVATE_PLAYER_MAX_LENGTH drops out.</summary>
    void AddPrivate(long userId, bool isFriend)
    {
        var list = GetPrivateList(isFriend);
        var index = list.IndexOf(userId);
        if (index == 0)
        {
            return;
        }

        if (index > 0)
        {
            list.RemoveAt(index);
            list.Insert(0, userId);
            mCtx.ChatData.onMovePlayerToFirst.Invoke(index, WindowChannel(isFriend));
            return;
        }

        list.Insert(0, userId);
        mCtx.ChatData.onAddPrivate.Invoke(userId, WindowChannel(isFriend));
        if (list.Count > mCtx.ChatData.config.PRIVATE_PLAYER_MAX_LENGTH)
        {
            RemovePrivate(list[list.Count - 1]);
        }
    }

    /// <summary>
    /// The serial to page back from for the current partner; -1 once its history is known to be
    /// over or the list is full, and 0 (the newest page) before any of its messages is seen.
    /// </summary>
    public long GetPrivateHistoryMsgSn()
    {
        var userId = mCurPrivateId;
        if (userId <= 0L || !mCtx.Players.GetHasHistory(userId))
        {
            return -1L;
        }

        if (mChatLists.TryGetValue(userId, out var list) && list.Count >= mCtx.ChatData.config.PRIVATE_CHAT_MAX_LENGTH)
        {
            mCtx.Players.SetHasHistory(userId, false);
            return -1L;
        }

        return mMinSn.TryGetValue(userId, out var minSn) ? minSn : 0L;
    }

    /// <summary>Once the friend ids are known, each conversation moves to the list it belongs in.</summary>
    public void InitLocalPrivatePlayer()
    {
        var all = new List<long>(mFriendList);
        all.AddRange(mStrangerList);
        mFriendList.Clear();
        mStrangerList.Clear();
        foreach (var id in all)
        {
            GetPrivateList(IsFriend(id)).Add(id);
        }
    }

    /// <summary>Players with unread private messages waiting: each gets its conversation and a red dot.</summary>
    public void OnPushUnReadPrivate(List<Chat_PlayerInfo> players)
    {
        foreach (var p in players)
        {
            if (p == null || p.user_id <= 0)
            {
                continue;
            }

            mCtx.Players.UpdateInfo4Chat(p, (int)Chat_EChatChannel.Private);
            var isFriend = IsFriend(p.user_id);
            AddPrivate(p.user_id, isFriend);
            AddRedDot(p.user_id, isFriend);
        }
    }

    public bool PushPrivateChatMsg(ChatMsgStruct msg)
    {
        var selfId = mCtx.Host.SelfUserId;
        var otherId = msg.speakId == selfId ? msg.receiverId : msg.speakId;
        if (msg.channel == 0 || otherId <= 0L)
        {
            return false;
        }

        var isPullHistory = mCtx.ChatData.IsPullHistory(Chat_EChatChannel.Private);
        var isFriend = IsFriend(otherId);
        msg.windowChannel = WindowChannel(isFriend);
        if (!mChatLists.TryGetValue(otherId, out var list))
        {
            list = new List<ChatMsgStruct>();
            mChatLists[otherId] = list;
        }

        if (isPullHistory)
        {
            if (list.Count >= mCtx.ChatData.config.PRIVATE_CHAT_MAX_LENGTH)
            {
                return false;
            }

            // History pages come newest first, so each older message goes to the front.
            mMinSn[otherId] = msg.msgSn;
            list.Insert(0, msg);
        }
        else
        {
            if (list.Count > 0 && list[list.Count - 1].msgSn == msg.msgSn)
            {
                return false;
            }

            if (!mMinSn.ContainsKey(otherId))
            {
                mMinSn[otherId] = msg.msgSn;
            }

            list.Add(msg);
        }

        mCtx.ChatData.CheckCacheBuffer(list);
        AddPrivate(otherId, isFriend);
        // A live message from the partner not on screen leaves a red dot.
        if (!isPullHistory && msg.speakId != selfId && otherId != mCurPrivateId)
        {
            AddRedDot(otherId, isFriend);
        }

        return true;
    }
}
