/*
 * Sends one chat message: the channel, the message type, the receiving user, a version number and
 * the text. The text is the only string and the only field sent through ChatCodec.ToBase64 on
 * write and FromBase64 on read. Its Fid2Field entry ends in 3 where the others end in 0, and it is
 * limited to 256 by both the table and VerifyLengths.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_SendChatCmd : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_SendChatCmd";

        public string chat_content = "";
        public Chat_EChatChannel chat_channel;
        public Chat_EChatMsgType chat_msg_type;
        public int receiver_user_id;
        public int version_no;

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("c", "chat_channel", ChatFieldKind.Enum, "Chat_EChatChannel", 1, 0, 0),
            new ChatField("p", "chat_msg_type", ChatFieldKind.Enum, "Chat_EChatMsgType", 1, 0, 0),
            new ChatField("m", "receiver_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("u", "chat_content", ChatFieldKind.Base, "string", 1, 256, 3),
            new ChatField("a", "version_no", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Both enums are written as their int values and cast back in ReadFields, so the JSON
        /// carries numbers, not names.
        /// </summary>
        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", version_no);
            o.Add("c", (int) chat_channel);
            o.Add("m", receiver_user_id);
            o.Add("p", (int) chat_msg_type);
            o.Add("u", ChatCodec.ToBase64(chat_content));
        }
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) version_no = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) chat_channel = (Chat_EChatChannel) ChatCodec.ToInt(v);
            if (j.TryGet("m", out v) && v != null) receiver_user_id = ChatCodec.ToInt(v);
            if (j.TryGet("p", out v) && v != null) chat_msg_type = (Chat_EChatMsgType) ChatCodec.ToInt(v);
            // The value goes through FromBase64, which pairs with the ToBase64 used for key u in
            // WriteFields.
            if (j.TryGet("u", out v) && v != null) chat_content = ChatCodec.FromBase64(v);
        }
        protected internal override void VerifyLengths() {
            chat_content = ChatCodec.ClampString(chat_content, 256, "chat_content");
        }
    }
}
