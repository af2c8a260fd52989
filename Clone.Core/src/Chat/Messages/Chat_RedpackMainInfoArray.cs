/*
 * Wraps a small list of Chat_RedpackMainInfo records, capped at 5, under key a. The shape matches
 * the other record-array messages: the existing list is filled on read through a factory, and
 * VerifyLengths runs ClampList and then delegates to each record.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_RedpackMainInfoArray : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_RedpackMainInfoArray";

        public List<Chat_RedpackMainInfo> data_array = new List<Chat_RedpackMainInfo>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", ChatCodec.CustomArray(data_array));
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_RedpackMainInfo());
        }

        protected internal override void VerifyLengths()
        {
            // The 5 must match the count in the Fid2Field entry; changing one without the other
            // leaves the descriptor and the check out of step.
            ChatCodec.ClampList(data_array, 5, "data_array");
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "data_array", ChatFieldKind.Custom, "Chat_RedpackMainInfo", 5, 0, 0),
        };
    }
}
