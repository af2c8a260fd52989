/*
 * Message 12301 holding a single nested Chat_PlayerInfo under key "a". Every method forwards to
 * that object, which does its own JSON encoding, decoding and length checking.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_GiveFriendGift_Msg : ChatMessage
{
    public const int MsgID = 12301;
    public const string LuaClass = "Chat_SC_GiveFriendGift_Msg";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "data", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
    };
    public Chat_PlayerInfo data = new Chat_PlayerInfo();
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // A missing or null "a" skips decoding, which leaves data as it was, or as newly
        // constructed on a fresh instance.
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_a, "data"));
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
