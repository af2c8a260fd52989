/*
 * Sends one friend operation to another user: the operation type, the receiver, where the add came
 * from, and a free-text message. Integers and enums go out as plain numbers. Only add_content is
 * passed through ChatCodec.ToBase64 on write and FromBase64 on read, which matches the 3 at the
 * end of its Fid2Field entry.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_SendFriendCmd : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_SendFriendCmd";

        public Chat_EFriendOperationMsgType friend_operation_msg_type;
        public int receiver_user_id;
        public Chat_EAddSource add_source;
        public string add_content = "";

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "friend_operation_msg_type", ChatFieldKind.Enum, "Chat_EFriendOperationMsgType", 1, 0, 0),
            new ChatField("b", "receiver_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "add_source", ChatFieldKind.Enum, "Chat_EAddSource", 1, 0, 0),
            new ChatField("d", "add_content", ChatFieldKind.Base, "string", 1, 256, 3),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", (int) friend_operation_msg_type);
            o.Add("b", receiver_user_id);
            o.Add("c", (int) add_source);
            o.Add("d", ChatCodec.ToBase64(add_content));
        }
        /// <summary>
        /// Missing or null keys leave fields unchanged. For {"a": 2, "b": 41}, the operation type
        /// is set from 2 and the receiver to 41, while add_source and add_content keep their prior
        /// values. Casting to either enum does not check the number against the named members.
        /// </summary>
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) friend_operation_msg_type = (Chat_EFriendOperationMsgType) ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) receiver_user_id = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) add_source = (Chat_EAddSource) ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) add_content = ChatCodec.FromBase64(v);
        }
        protected internal override void VerifyLengths() {
            add_content = ChatCodec.ClampString(add_content, 256, "add_content");
        }
    }
}
