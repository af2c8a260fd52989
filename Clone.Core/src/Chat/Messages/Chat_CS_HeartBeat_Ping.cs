/*
 * Heartbeat ping message with msg_id 1, the only nonzero id among these messages, holding a
 * sequence index, a tick count carried as a string and the last round-trip value. Fields are
 * written and read under keys h, r and t; a key that is absent or null on read leaves the field at
 * its current value, which for tick_count starts as an empty string.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_CS_HeartBeat_Ping : ChatMessage
    {
        public const int MsgID = 1;
        public const string LuaClass = "Chat_CS_HeartBeat_Ping";

        public int heartbeat_index;
        public string tick_count = "";
        public int last_rtt;

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("h", heartbeat_index);
            o.Add("r", last_rtt);
            o.Add("t", tick_count);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("h", out v) && v != null) heartbeat_index = ChatCodec.ToInt(v);
            if (j.TryGet("r", out v) && v != null) last_rtt = ChatCodec.ToInt(v);
            if (j.TryGet("t", out v) && v != null) tick_count = ChatCodec.ToStr(v);
        }

        protected internal override void VerifyLengths()
        {
            // The bound 64 matches the length given for tick_count in Fid2Field, and the string
            // ClampString returns replaces the field.
            tick_count = ChatCodec.ClampString(tick_count, 64, "tick_count");
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("h", "heartbeat_index", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("t", "tick_count", ChatFieldKind.Base, "string", 1, 64, 0),
            new ChatField("r", "last_rtt", ChatFieldKind.Base, "int", 1, 0, 0),
        };
    }
}
