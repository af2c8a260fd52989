using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data;

/// <summary>One queued "a player sent a red packet" notice for the spin text.</summary>
public sealed class ChatRedpackNoticeStruct
{
    public long userId;
    public string? redpackId;
}

/// <summary>
/// Red packets in chat: the server's limits, and the queue of notices the spin text shows (and
/// takes from the front) for packets still open to claim.
/// </summary>
public sealed class DataChatRedpackMgr
{
    readonly ChatContext mCtx;

    public Chat_RedpackConfig? config;
    public readonly List<ChatRedpackNoticeStruct> Notices = new();
    public readonly LuaEvent onAddNotice = new();

    public DataChatRedpackMgr(ChatContext ctx) => mCtx = ctx;

    public void PaseConfig(Chat_RedpackConfig c) => config = c;

    /// <summary>A live red-packet message (its content is the packet id) queues a notice; history does not.</summary>
    public void PushChatMsg(Chat_ChatMsg msg, bool isPullHistory)
    {
        if (isPullHistory || msg.chat_msg_type != Chat_EChatMsgType.Redpack)
        {
            return;
        }

        AddNotice(msg.speaker.user_id, msg.chat_content);
    }

    /// <summary>The packets still open when the session comes up each queue a notice.</summary>
    public void OnPullRedpackHistory(Chat_SC_RedpackHistory_Rst msg)
    {
        foreach (var info in msg.redpack_arr.data_array)
        {
            if (info == null)
            {
                continue;
            }

            mCtx.Players.UpdateInfo4Chat(info.send_player_info);
            AddNotice(info.send_player_info.user_id, info.redpack_id);
        }
    }

    /// <summary>A packet that is gone (claimed out or expired) leaves the queue.</summary>
    public void OnRemoveRedpack(Chat_SC_RedpackRemove_Notice msg)
    {
        Notices.RemoveAll(n => n.redpackId == msg.redpack_id);
    }

    void AddNotice(long userId, string? redpackId)
    {
        if (Notices.Exists(n => n.redpackId == redpackId))
        {
            return;
        }

        Notices.Add(new ChatRedpackNoticeStruct { userId = userId, redpackId = redpackId });
        onAddNotice.Invoke();
    }
}
