/*
 * Bundles two nested objects, a Chat_FriendMsg under "a" and a Chat_SendFriendCmd under "b", as
 * message 12292. Each object encodes, decodes and checks its own lengths. This class only places
 * the two objects under their keys and calls both in key order.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_FriendBindInfo_Msg : ChatMessage
{
    public const int MsgID = 12292;
    public const string LuaClass = "Chat_SC_FriendBindInfo_Msg";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "data", ChatFieldKind.Custom, "Chat_FriendMsg", 1, 0, 0),
        new ChatField("b", "friend_cmd", ChatFieldKind.Custom, "Chat_SendFriendCmd", 1, 0, 0),
    };
    public Chat_FriendMsg data = new Chat_FriendMsg();
    public Chat_SendFriendCmd friend_cmd = new Chat_SendFriendCmd();
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", data.EncodeToJson());
        o.Add("b", friend_cmd.EncodeToJson());
    }

    /// <summary>
    /// Each key is handled on its own, so a payload with only "a" or only "b" updates just that
    /// object and leaves the other as it was.
    /// </summary>
    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_a, "data"));
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            friend_cmd.DecodeFromJson(ChatCodec.AsObject(_b, "friend_cmd"));
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
        friend_cmd.VerifyFieldLength();
    }
}
