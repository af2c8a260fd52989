/*
 * Defines message 2, with a heartbeat index "h", a tick_count string "k", a server UTC time "t"
 * and a server ID "s". The tick count is the only string, and VerifyLengths holds it to 64, the
 * limit its table entry lists and four times the 16 used for tokens elsewhere. WriteFields and
 * ReadFields go in key order h, k, s, t. Fid2Field lists h, t, s, k, so code that walks the table
 * sees a different order from the one WriteFields uses to add keys.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // Heartbeat request/response between clients and the chat server
    public sealed class Chat_SC_HeartBeat_Pong : ChatMessage
    {
        public const int MsgID = 2;
        public const string LuaClass = "Chat_SC_HeartBeat_Pong";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public int heartbeat_index; // idx:1 id:"h" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Held as a string, not an int, with a limit of 64 in both the table and VerifyLengths;
        /// ToStr converts whatever non-null value arrives under "k".
        /// </summary>
        public string tick_count = ""; // idx:2 id:"k" kind:"base" type:"string" c_len:64 array:1 op:0 default:
        public int server_utc_time; // idx:3 id:"t" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int server_id; // idx:4 id:"s" kind:"base" type:"int" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("h", "heartbeat_index", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("t", "server_utc_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("s", "server_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("k", "tick_count", ChatFieldKind.Base, "string", 1, 64, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("h", heartbeat_index);
            o.Add("k", tick_count);
            o.Add("s", server_id);
            o.Add("t", server_utc_time);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("h", out _v) && _v != null) heartbeat_index = ChatCodec.ToInt(_v);
            if (j.TryGet("k", out _v) && _v != null) tick_count = ChatCodec.ToStr(_v);
            if (j.TryGet("s", out _v) && _v != null) server_id = ChatCodec.ToInt(_v);
            if (j.TryGet("t", out _v) && _v != null) server_utc_time = ChatCodec.ToInt(_v);
        }

        protected internal override void VerifyLengths()
        {
            tick_count = ChatCodec.ClampString(tick_count, 64, "tick_count");
        }
    }
}
