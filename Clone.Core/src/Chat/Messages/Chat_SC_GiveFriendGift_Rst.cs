/*
 * Reply message 12300 with a Chat_EResponseCode, held in the field named data, under key "a", and
 * an int param under "b". Both are plain numbers on the wire, so VerifyLengths is empty.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_GiveFriendGift_Rst : ChatMessage
{
    public const int MsgID = 12300;
    public const string LuaClass = "Chat_SC_GiveFriendGift_Rst";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "data", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
        new ChatField("b", "param", ChatFieldKind.Base, "int", 1, 0, 0),
    };
    /// <summary>
    /// Holds the response code. It starts as Invalid and keeps that value when "a" is absent or
    /// null.
    /// </summary>
    public Chat_EResponseCode data = Chat_EResponseCode.Invalid;
    public int param;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", (int)data);
        o.Add("b", param);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            // The int is cast without a range check, so unknown codes survive as unnamed enum
            // values.
            data = (Chat_EResponseCode)ChatCodec.ToInt(_a);
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            param = ChatCodec.ToInt(_b);
        }
    }

    protected internal override void VerifyLengths()
    {
    }
}
