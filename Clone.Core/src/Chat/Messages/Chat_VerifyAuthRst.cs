/*
 * Returns the outcome of authentication: a response code, a count of unread private chats and a
 * nested history summary object. The nested object is written through its own EncodeToJson, read
 * through its DecodeFromJson, and checked through its VerifyFieldLength. This message's
 * VerifyLengths has no strings of its own to limit.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_VerifyAuthRst : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_VerifyAuthRst";

        /// <summary>
        /// The field is created up front so WriteFields and VerifyLengths can call into it even
        /// when nothing was decoded.
        /// </summary>
        public Chat_HistoryMsgGlobalInfo historyGlobalInfo = new Chat_HistoryMsgGlobalInfo();
        public Chat_EResponseCode response_code = Chat_EResponseCode.Invalid;
        public int unread_private_chat;

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "historyGlobalInfo", ChatFieldKind.Custom, "Chat_HistoryMsgGlobalInfo", 1, 0, 0),
            new ChatField("d", "response_code", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
            new ChatField("p", "unread_private_chat", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", historyGlobalInfo.EncodeToJson());
            o.Add("d", (int) response_code);
            o.Add("p", unread_private_chat);
        }
        protected internal override void ReadFields(JsonObject j) {
            object v;
            // ChatCodec.AsObject, given the field name, turns the raw value into what
            // DecodeFromJson takes. The result is decoded into the existing instance rather than
            // replacing it.
            if (j.TryGet("a", out v) && v != null) historyGlobalInfo.DecodeFromJson(ChatCodec.AsObject(v, "historyGlobalInfo"));
            if (j.TryGet("d", out v) && v != null) response_code = (Chat_EResponseCode) ChatCodec.ToInt(v);
            if (j.TryGet("p", out v) && v != null) unread_private_chat = ChatCodec.ToInt(v);
        }
        protected internal override void VerifyLengths() {
            historyGlobalInfo.VerifyFieldLength();
        }
    }
}
