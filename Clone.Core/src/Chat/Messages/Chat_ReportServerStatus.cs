/*
 * Holds one server status report, made of identifiers, counters, and listener and address strings,
 * and converts it to and from a JSON object keyed by single letters. The Fid2Field table records
 * each key, its field and its type, and for strings a length of 48, 32 or 1024. VerifyLengths
 * passes each string through ChatCodec.ClampString with that same length. WriteFields adds keys in
 * letter order a to v, which differs from the table order, and ReadFields reads them in the same
 * letter order.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_ReportServerStatus : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_ReportServerStatus";

        public int server_id;
        /// <summary>
        /// String fields start as empty strings rather than null, so WriteFields and VerifyLengths
        /// have a value to pass even when nothing was set or read.
        /// </summary>
        public string server_zone = "";
        public string server_name = "";
        public string server_version = "";
        public int server_up_time;
        public string public_listener = "";
        public string private_listener = "";
        public int session_count;
        public string report_ip = "";
        public int report_time;
        public int online_count;
        public string srv_addr = "";
        public string ext_info = "";

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("m", "server_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "server_zone", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("n", "server_name", ChatFieldKind.Base, "string", 1, 32, 0),
            new ChatField("v", "server_version", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("u", "server_up_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("a", "public_listener", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("t", "private_listener", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("c", "session_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("i", "report_ip", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("e", "report_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("p", "online_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("s", "srv_addr", ChatFieldKind.Base, "string", 1, 48, 0),
            new ChatField("o", "ext_info", ChatFieldKind.Base, "string", 1, 1024, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// The strings are written as plain values, not through ChatCodec.ToBase64, and their
        /// Fid2Field entries all end in 0.
        /// </summary>
        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", public_listener);
            o.Add("c", session_count);
            o.Add("d", server_zone);
            o.Add("e", report_time);
            o.Add("i", report_ip);
            o.Add("m", server_id);
            o.Add("n", server_name);
            o.Add("o", ext_info);
            o.Add("p", online_count);
            o.Add("s", srv_addr);
            o.Add("t", private_listener);
            o.Add("u", server_up_time);
            o.Add("v", server_version);
        }
        /// <summary>
        /// Each key is applied only when it is present and non-null, and absent keys keep the
        /// previous value. A report carrying only {"m": 7, "p": 120} sets server_id to 7 and
        /// online_count to 120 and keeps every other field, including the empty-string defaults.
        /// </summary>
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) public_listener = ChatCodec.ToStr(v);
            if (j.TryGet("c", out v) && v != null) session_count = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) server_zone = ChatCodec.ToStr(v);
            if (j.TryGet("e", out v) && v != null) report_time = ChatCodec.ToInt(v);
            if (j.TryGet("i", out v) && v != null) report_ip = ChatCodec.ToStr(v);
            if (j.TryGet("m", out v) && v != null) server_id = ChatCodec.ToInt(v);
            if (j.TryGet("n", out v) && v != null) server_name = ChatCodec.ToStr(v);
            if (j.TryGet("o", out v) && v != null) ext_info = ChatCodec.ToStr(v);
            if (j.TryGet("p", out v) && v != null) online_count = ChatCodec.ToInt(v);
            if (j.TryGet("s", out v) && v != null) srv_addr = ChatCodec.ToStr(v);
            if (j.TryGet("t", out v) && v != null) private_listener = ChatCodec.ToStr(v);
            if (j.TryGet("u", out v) && v != null) server_up_time = ChatCodec.ToInt(v);
            if (j.TryGet("v", out v) && v != null) server_version = ChatCodec.ToStr(v);
        }
        /// <summary>
        /// Every string field that has a length in Fid2Field is listed here with the same number,
        /// so adding a string field means adding both its table entry and a ClampString call. The
        /// integer fields have no call here.
        /// </summary>
        protected internal override void VerifyLengths() {
            server_zone = ChatCodec.ClampString(server_zone, 48, "server_zone");
            server_name = ChatCodec.ClampString(server_name, 32, "server_name");
            server_version = ChatCodec.ClampString(server_version, 48, "server_version");
            public_listener = ChatCodec.ClampString(public_listener, 48, "public_listener");
            private_listener = ChatCodec.ClampString(private_listener, 48, "private_listener");
            report_ip = ChatCodec.ClampString(report_ip, 48, "report_ip");
            srv_addr = ChatCodec.ClampString(srv_addr, 48, "srv_addr");
            ext_info = ChatCodec.ClampString(ext_info, 1024, "ext_info");
        }
    }
}
