/*
 * Sends a Chat_SendFriendCmd nested under key "d" as message 12290. Encoding, decoding and the
 * length check all pass straight through to that nested object.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_CS_FriendBindInfo_Cmd : ChatMessage
{
    public const int MsgID = 12290;
    public const string LuaClass = "Chat_CS_FriendBindInfo_Cmd";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("d", "data", ChatFieldKind.Custom, "Chat_SendFriendCmd", 1, 0, 0),
    };
    public Chat_SendFriendCmd data = new Chat_SendFriendCmd();
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("d", data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // Decoding reuses the existing data object, so a missing or null "d" leaves whatever it
        // held before; "data" is the name passed to ChatCodec.AsObject along with the value.
        if (j.TryGet("d", out var _a) && _a is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_a, "data"));
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
