/*
 * Message 12289 carrying an int state under "a" and a nested Chat_PlayerInfo under "b". The wire
 * order follows the keys, not the order in which the fields are declared, and only the nested
 * object gets a length check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_PlayerOnline_Msg : ChatMessage
{
    public const int MsgID = 12289;
    public const string LuaClass = "Chat_SC_PlayerOnline_Msg";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "state", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "data", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
    };
    public Chat_PlayerInfo data = new Chat_PlayerInfo();
    public int state;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", state);
        o.Add("b", data.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            // state and data are read separately, so a payload lacking "b" still updates state and
            // keeps the previous player info.
            state = ChatCodec.ToInt(_a);
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_b, "data"));
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
