/*
 * One page of Chat_PlayerInfo records with its page index and count, using the same keys c, d and
 * i as the integer page message but with nested records under d. Records are read into the
 * existing list through a factory, and VerifyLengths passes the cap of 10 to ClampList and then
 * has each record check its own fields.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_PlayerInfoPage : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_PlayerInfoPage";

        public int page_index;
        public int page_count;
        public List<Chat_PlayerInfo> data_array = new List<Chat_PlayerInfo>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("c", page_count);
            o.Add("d", ChatCodec.CustomArray(data_array));
            o.Add("i", page_index);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("c", out v) && v != null) page_count = ChatCodec.ToInt(v);
            // Keys are independent, so a message carrying only d updates the records and leaves
            // page_count and page_index as they were.
            if (j.TryGet("d", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_PlayerInfo());
            if (j.TryGet("i", out v) && v != null) page_index = ChatCodec.ToInt(v);
        }

        protected internal override void VerifyLengths()
        {
            ChatCodec.ClampList(data_array, 10, "data_array");
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("i", "page_index", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "page_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data_array", ChatFieldKind.Custom, "Chat_PlayerInfo", 10, 0, 0),
        };
    }
}
