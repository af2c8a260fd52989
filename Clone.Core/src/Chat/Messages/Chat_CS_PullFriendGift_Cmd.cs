/*
 * Wraps a single int, page, under JSON key "b" as message 12297. WriteFields always emits it,
 * while ReadFields sets it only when "b" is present and not null.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_CS_PullFriendGift_Cmd : ChatMessage
{
    public const int MsgID = 12297;
    public const string LuaClass = "Chat_CS_PullFriendGift_Cmd";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("b", "page", ChatFieldKind.Base, "int", 1, 0, 0),
    };
    public int page;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("b", page);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // Otherwise page keeps its prior value, which is 0 on a newly built instance.
        if (j.TryGet("b", out var _a) && _a is not null)
        {
            page = ChatCodec.ToInt(_a);
        }
    }

    protected internal override void VerifyLengths()
    {
    }
}
