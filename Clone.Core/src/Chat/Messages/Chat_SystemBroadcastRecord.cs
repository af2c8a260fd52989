/*
 * Describes one scheduled system broadcast: its id, a start time in both string and integer form,
 * the repeat interval and count, the text, a target platform and a server zone. It maps these to
 * and from a JSON object with single-letter keys. Two strings, chat_content and server_zone, are
 * Base64-encoded through ChatCodec on write and decoded on read, and the table marks them with a
 * final 3. begin_time_str is written as it is. VerifyLengths limits begin_time_str and server_zone
 * to 64 and chat_content to 256, the same lengths the table lists.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_SystemBroadcastRecord : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_SystemBroadcastRecord";

        public int broadcast_id;
        public string begin_time_str = "";
        /// <summary>
        /// begin_time and begin_time_str are separate fields, and nothing here derives one from the
        /// other, so setting one leaves the other unchanged.
        /// </summary>
        public int begin_time;
        public int interval_seconds;
        public int repeat_count;
        public string chat_content = "";
        public int target_platform_id;
        public string server_zone = "";

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("c", "broadcast_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "begin_time_str", ChatFieldKind.Base, "string", 1, 64, 0),
            new ChatField("t", "begin_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("i", "interval_seconds", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "repeat_count", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("u", "chat_content", ChatFieldKind.Base, "string", 1, 256, 3),
            new ChatField("a", "target_platform_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("z", "server_zone", ChatFieldKind.Base, "string", 1, 64, 3),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", target_platform_id);
            o.Add("b", begin_time_str);
            o.Add("c", broadcast_id);
            o.Add("d", repeat_count);
            o.Add("i", interval_seconds);
            o.Add("t", begin_time);
            o.Add("u", ChatCodec.ToBase64(chat_content));
            o.Add("z", ChatCodec.ToBase64(server_zone));
        }
        /// <summary>
        /// As in WriteFields, the decoder picks ToStr or FromBase64 per key, so a field's encoding
        /// must change in both methods together.
        /// </summary>
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) target_platform_id = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) begin_time_str = ChatCodec.ToStr(v);
            if (j.TryGet("c", out v) && v != null) broadcast_id = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) repeat_count = ChatCodec.ToInt(v);
            if (j.TryGet("i", out v) && v != null) interval_seconds = ChatCodec.ToInt(v);
            if (j.TryGet("t", out v) && v != null) begin_time = ChatCodec.ToInt(v);
            if (j.TryGet("u", out v) && v != null) chat_content = ChatCodec.FromBase64(v);
            if (j.TryGet("z", out v) && v != null) server_zone = ChatCodec.FromBase64(v);
        }
        protected internal override void VerifyLengths() {
            begin_time_str = ChatCodec.ClampString(begin_time_str, 64, "begin_time_str");
            chat_content = ChatCodec.ClampString(chat_content, 256, "chat_content");
            server_zone = ChatCodec.ClampString(server_zone, 64, "server_zone");
        }
    }
}
