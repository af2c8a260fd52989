/*
 * Sends a flaunt-share chat message after checking the channel, receiver, content length and
 * per-channel cooldown, and shows a translated tip for the outcome. SendTxtPicShare is the entry
 * point. CheckCanSend and its helpers decide whether sending is allowed, and SendLobbyChat builds
 * the command and hands it to the chat data layer.
 */
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data;

/// <summary>
/// FlauntShare（晒一下）发包：发送前校验频道、接收者、长度与冷却。
/// </summary>
public static class TxtPicShare
{
    public static bool SendTxtPicShare(
        ChatContext ctx,
        string content,
        Chat_EChatChannel channel,
        long receiver = 0L)
    {
        if (!CheckCanSend(ctx, channel, content, receiver))
        {
            return false;
        }

        bool ok = SendLobbyChat(ctx, channel, Chat_EChatMsgType.FlauntShare, content, receiver);
        if (ok)
        {
            Tip(ctx, "发送成功");
            // For private chats, the send time in seconds is stored on the receiver's info,
            // created if missing, so that CheckSendTime sees it next time. The world send time is
            // not written here.
            if (channel == Chat_EChatChannel.Private)
            {
                (ctx.Players.GetInfo(receiver) ?? ctx.Players.GetOrCreateInfo(receiver, out _)).chatInfo.sendChatTime = ctx.NowMs() / 1000;
            }
        }
        else
        {
            Tip(ctx, "发送失败");
        }

        return ok;
    }

    public static bool SendLobbyChat(ChatContext ctx, Chat_EChatChannel channel, Chat_EChatMsgType msgType, string content, long receiver)
    {
        var cmd = new Chat_CS_SendChat_Cmd
        {
            user_id = (int)ctx.Host.SelfUserId,
            auth_token = ctx.Host.Token ?? "",
        };
        cmd.data.chat_content = content;
        cmd.data.chat_msg_type = msgType;
        cmd.data.chat_channel = channel;
        cmd.data.receiver_user_id = (int)receiver;
        cmd.data.version_no = ctx.Host.VersionNo;
        return ctx.ChatData.Send(cmd);
    }

    public static bool CheckCanSend(ChatContext ctx, Chat_EChatChannel channel, string content, long receiver)
    {
        // A channel value of 0 is refused without a tip.
        if ((int)channel == 0)
        {
            return false;
        }

        // Every channel other than World needs a positive receiver id.
        if (channel != Chat_EChatChannel.World && receiver <= 0)
        {
            return false;
        }

        if (!CheckInputLength(ctx, content))
        {
            return false;
        }

        return CheckSendTime(ctx, channel, receiver);
    }

    public static bool CheckInputLength(ChatContext ctx, string content)
    {
        // Length is counted in UTF-8 bytes, so a Chinese character counts as three; null is
        // treated as empty.
        int byteLen = System.Text.Encoding.UTF8.GetByteCount(content ?? "");
        if (byteLen == 0)
        {
            Tip(ctx, "您输入的消息为空，无法发送");
            return false;
        }

        int max = ctx.ChatData.config.INPUT_MAX_LENGTH;
        if (byteLen > max)
        {
            Tip(ctx, "一次发送不超过{1}个字符", max);
            return false;
        }

        return true;
    }

    public static bool CheckSendTime(ChatContext ctx, Chat_EChatChannel channel, long receiver)
    {
        long cd;
        long last;
        if (channel == Chat_EChatChannel.World)
        {
            cd = ctx.ChatData.config.WORLD_CHAT_CD;
            last = ctx.ChatData.GetWorldData().GetSendTime();
        }
        else
        {
            cd = ctx.ChatData.config.PRIVATE_CHAT_CD;
            // A receiver with no stored info counts as last sent to at time 0.
            last = ctx.Players.GetInfo(receiver)?.chatInfo.sendChatTime ?? 0;
        }

        long now = ctx.NowMs() / 1000;
        // Times are in whole seconds. With a cooldown of 5 and a last send at 100, a send at 105
        // is refused and one at 106 passes.
        if (now - last <= cd)
        {
            Tip(ctx, "您发送消息太频繁了");
            return false;
        }

        return true;
    }

    private static void Tip(ChatContext ctx, string zhKey, params object[] args)
    {
        // Without arguments the key is only translated; with arguments it goes through the
        // formatting translation.
        ctx.Host.ShowTips(args.Length == 0 ? ctx.Host.Translate(zhKey) : ctx.Host.FormatTranslate(zhKey, args));
    }
}
