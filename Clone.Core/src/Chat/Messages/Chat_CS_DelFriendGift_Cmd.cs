/*
 * Carries a Chat_IntArray of ids under key "a" as message 12303. WriteFields nests the array's own
 * JSON encoding, ReadFields decodes into the existing array, and VerifyLengths hands off to the
 * array's own length check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_CS_DelFriendGift_Cmd : ChatMessage
{
    public const int MsgID = 12303;
    public const string LuaClass = "Chat_CS_DelFriendGift_Cmd";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "ids", ChatFieldKind.Custom, "Chat_IntArray", 1, 0, 0),
    };
    /// <summary>
    /// Created up front so that WriteFields and VerifyLengths can call into it without a null
    /// check, and so that ReadFields fills it in place.
    /// </summary>
    public Chat_IntArray ids = new Chat_IntArray();
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", ids.EncodeToJson());
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            ids.DecodeFromJson(ChatCodec.AsObject(_a, "ids"));
        }
    }

    protected internal override void VerifyLengths()
    {
        ids.VerifyFieldLength();
    }
}
