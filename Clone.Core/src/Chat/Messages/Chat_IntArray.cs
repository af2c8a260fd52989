/*
 * Wraps a plain list of ints under key d, with a cap of 50 shared by Fid2Field and VerifyLengths.
 * Unlike the record-array messages, reading replaces data_array with the list ReadIntArray returns
 * instead of filling the existing one, so references to the old list held elsewhere do not see the
 * new values.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_IntArray : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_IntArray";

        public List<int> data_array = new List<int>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", ChatCodec.BaseArray<int>(data_array));
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("d", out v) && v != null) data_array = ChatCodec.ReadIntArray(v);
        }

        protected internal override void VerifyLengths()
        {
            ChatCodec.ClampList(data_array, 50, "data_array");
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data_array", ChatFieldKind.Base, "int", 50, 0, 0),
        };
    }
}
