/*
 * One page of integer values plus its page index and page count, written under keys c, d and i.
 * Fid2Field lists page_index first, unlike WriteFields and ReadFields, which go in key order; both
 * methods match values by key rather than by position, so the differing orders do not change what
 * is read.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_NumberInfoPage : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_NumberInfoPage";

        public int page_index;
        public int page_count;
        public List<int> data_array = new List<int>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("c", page_count);
            o.Add("d", ChatCodec.BaseArray<int>(data_array));
            o.Add("i", page_index);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("c", out v) && v != null) page_count = ChatCodec.ToInt(v);
            // Replaces the list with the one ReadIntArray returns rather than filling the old
            // instance.
            if (j.TryGet("d", out v) && v != null) data_array = ChatCodec.ReadIntArray(v);
            if (j.TryGet("i", out v) && v != null) page_index = ChatCodec.ToInt(v);
        }

        protected internal override void VerifyLengths()
        {
            // The cap here is only 2 entries, matching the count in the data_array entry of
            // Fid2Field.
            ChatCodec.ClampList(data_array, 2, "data_array");
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("i", "page_index", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "page_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data_array", ChatFieldKind.Base, "int", 2, 0, 0),
        };
    }
}
