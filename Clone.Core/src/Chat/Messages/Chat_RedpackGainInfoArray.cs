/*
 * Wraps up to 200 Chat_RedpackGainInfo records under key c, the largest cap among these messages,
 * as a single chat message. Reading passes the existing list and a factory to ReadCustomArray, and
 * VerifyLengths sends the list through ClampList with that cap before each record checks its own
 * fields.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_RedpackGainInfoArray : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_RedpackGainInfoArray";

        public List<Chat_RedpackGainInfo> data_array = new List<Chat_RedpackGainInfo>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("c", ChatCodec.CustomArray(data_array));
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("c", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_RedpackGainInfo());
        }

        protected internal override void VerifyLengths()
        {
            // The 200 here must stay equal to the count in Fid2Field, since nothing in the code
            // ties the two values together.
            ChatCodec.ClampList(data_array, 200, "data_array");
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("c", "data_array", ChatFieldKind.Custom, "Chat_RedpackGainInfo", 200, 0, 0),
        };
    }
}
