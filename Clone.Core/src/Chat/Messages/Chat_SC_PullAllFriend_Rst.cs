/*
 * Paged reply 12296 made of four ints, page, count, total and max_limit, under keys "a", "b", "c"
 * and "e", plus a Chat_PlayerInfoPage under "d". WriteFields emits all five keys in letter order.
 * ReadFields sets each field only when its key is present and non-null, so a partial payload
 * leaves the other fields unchanged. Only the nested page object gets a length check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_PullAllFriend_Rst : ChatMessage
{
    public const int MsgID = 12296;
    public const string LuaClass = "Chat_SC_PullAllFriend_Rst";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "page", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "count", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("c", "total", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("d", "data", ChatFieldKind.Custom, "Chat_PlayerInfoPage", 1, 0, 0),
        new ChatField("e", "max_limit", ChatFieldKind.Base, "int", 1, 0, 0),
    };
    public Chat_PlayerInfoPage data = new Chat_PlayerInfoPage();
    public int page;
    public int count;
    public int total;
    public int max_limit;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        // Nothing here checks how page, count, total and max_limit relate to each other; the
        // values are written as they stand.
        o.Add("a", page);
        o.Add("b", count);
        o.Add("c", total);
        o.Add("d", data.EncodeToJson());
        o.Add("e", max_limit);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var _a) && _a is not null)
        {
            page = ChatCodec.ToInt(_a);
        }
        if (j.TryGet("b", out var _b) && _b is not null)
        {
            count = ChatCodec.ToInt(_b);
        }
        if (j.TryGet("c", out var _c) && _c is not null)
        {
            total = ChatCodec.ToInt(_c);
        }
        if (j.TryGet("d", out var _d) && _d is not null)
        {
            // The nested page is decoded in place into the existing data object rather than
            // replaced.
            data.DecodeFromJson(ChatCodec.AsObject(_d, "data"));
        }
        if (j.TryGet("e", out var _e) && _e is not null)
        {
            max_limit = ChatCodec.ToInt(_e);
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
