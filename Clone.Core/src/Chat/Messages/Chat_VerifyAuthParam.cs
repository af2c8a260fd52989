/*
 * Carries the authentication parameters of a chat session as a JSON object keyed by single
 * letters: platform, version, client session, area, user, a response code and a token. Every field
 * except auth_token is an integer or an enum. The token is written and read as a plain string, not
 * Base64, and VerifyLengths applies the limit 16 from its Fid2Field entry.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_VerifyAuthParam : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_VerifyAuthParam";

        public int platform_id;
        public int verison_no;
        public int client_session_id;
        /// <summary>
        /// response_code starts at Chat_EResponseCode.Invalid rather than the enum's zero value.
        /// ReadFields changes it only when key d is present and non-null, so a payload without d
        /// leaves it Invalid.
        /// </summary>
        public Chat_EResponseCode response_code = Chat_EResponseCode.Invalid;
        public int area_id;
        public int user_id;
        public string auth_token = "";

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "platform_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "verison_no", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "client_session_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "response_code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
            new ChatField("e", "area_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("m", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("u", "auth_token", ChatFieldKind.Base, "string", 1, 16, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", platform_id);
            o.Add("b", verison_no);
            o.Add("c", client_session_id);
            o.Add("d", (int) response_code);
            o.Add("e", area_id);
            o.Add("m", user_id);
            o.Add("u", auth_token);
        }
        /// <summary>
        /// Keys are read in the same order a to u that WriteFields uses, and each one is optional;
        /// for {"m": 9, "u": "x"} only user_id and auth_token change.
        /// </summary>
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) platform_id = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) verison_no = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) client_session_id = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) response_code = (Chat_EResponseCode) ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) area_id = ChatCodec.ToInt(v);
            if (j.TryGet("m", out v) && v != null) user_id = ChatCodec.ToInt(v);
            if (j.TryGet("u", out v) && v != null) auth_token = ChatCodec.ToStr(v);
        }
        protected internal override void VerifyLengths() {
            auth_token = ChatCodec.ClampString(auth_token, 16, "auth_token");
        }
    }
}
