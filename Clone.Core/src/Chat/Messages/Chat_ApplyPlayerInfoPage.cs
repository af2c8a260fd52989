/*
 * Carries one page of Chat_ApplyPlayerInfo entries as a chat message, with its page index and page
 * count, and converts it to and from a JsonObject under the one-letter keys a, b and c.
 * WriteFields and ReadFields use the same keys, and Fid2Field describes the same three fields for
 * code that walks Fields. VerifyLengths passes the cap of 10 entries listed in Fid2Field to
 * ChatCodec.ClampList and then asks each entry to check its own fields.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_ApplyPlayerInfoPage : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_ApplyPlayerInfoPage";

        public int page_index;
        public int page_count;
        public List<Chat_ApplyPlayerInfo> data_array = new List<Chat_ApplyPlayerInfo>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", page_index);
            o.Add("b", page_count);
            o.Add("c", ChatCodec.CustomArray(data_array));
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) page_index = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) page_count = ChatCodec.ToInt(v);
            // The existing list is handed to ReadCustomArray together with a factory for new
            // elements, so no new list is assigned here; a missing or null key leaves earlier
            // contents untouched.
            if (j.TryGet("c", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_ApplyPlayerInfo());
        }

        protected internal override void VerifyLengths()
        {
            ChatCodec.ClampList(data_array, 10, "data_array");
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "page_index", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "page_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "data_array", ChatFieldKind.Custom, "Chat_ApplyPlayerInfo", 10, 0, 0),
        };
    }
}
