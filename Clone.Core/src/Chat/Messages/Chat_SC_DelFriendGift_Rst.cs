/*
 * Carries one Chat_EResponseCode under key "a" as message 12304. The code is written as its int
 * value and cast back to the enum on read.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_DelFriendGift_Rst : ChatMessage
{
    public const int MsgID = 12304;
    public const string LuaClass = "Chat_SC_DelFriendGift_Rst";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
    };
    /// <summary>
    /// Starts as Invalid, and stays Invalid on a fresh instance when ReadFields finds no "a" or a
    /// null one.
    /// </summary>
    public Chat_EResponseCode code = Chat_EResponseCode.Invalid;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", (int)code);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            // There is no range check here, so an unknown int is kept as an unnamed enum value.
            code = (Chat_EResponseCode)ChatCodec.ToInt(_a);
        }
    }

    protected internal override void VerifyLengths()
    {
    }
}
