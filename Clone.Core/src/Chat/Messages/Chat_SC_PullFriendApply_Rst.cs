/*
 * Paged reply 12294 with ints page, count and total under "a", "b" and "c", and a
 * Chat_ApplyPlayerInfoPage under "d". Unlike Chat_SC_PullAllFriend_Rst and
 * Chat_SC_PullFriendGift_Rst, it has no max_limit key. Each field is written unconditionally and
 * read only when its key is present and non-null.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages;

public sealed class Chat_SC_PullFriendApply_Rst : ChatMessage
{
    public const int MsgID = 12294;
    public const string LuaClass = "Chat_SC_PullFriendApply_Rst";
    public static readonly ChatField[] Fid2Field = new[] {
        new ChatField("a", "page", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("b", "count", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("c", "total", ChatFieldKind.Base, "int", 1, 0, 0),
        new ChatField("d", "data", ChatFieldKind.Custom, "Chat_ApplyPlayerInfoPage", 1, 0, 0),
    };
    /// <summary>
    /// Built up front so that encoding, decoding into it and VerifyLengths never meet a null
    /// reference on a fresh instance.
    /// </summary>
    public Chat_ApplyPlayerInfoPage data = new Chat_ApplyPlayerInfoPage();
    public int page;
    public int count;
    public int total;
    public override int msg_id => MsgID;

    public override string GetMsgName() => LuaClass;

    public override ChatField[] Fields => Fid2Field;

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", page);
        o.Add("b", count);
        o.Add("c", total);
        o.Add("d", data.EncodeToJson());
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
            // count and total are taken as sent; nothing here checks count against total or
            // against the size of data.
            total = ChatCodec.ToInt(_c);
        }
        if (j.TryGet("d", out var _d) && _d is not null)
        {
            data.DecodeFromJson(ChatCodec.AsObject(_d, "data"));
        }
    }

    protected internal override void VerifyLengths()
    {
        data.VerifyFieldLength();
    }
}
