/*
 * Requests chat history for one channel and a pair of users, encoded as a JSON object with
 * single-letter keys. The Fid2Field table names each key's field and kind, and WriteFields and
 * ReadFields map the same keys. VerifyLengths is empty because every field is an integer or an
 * enum.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_PullChatListCmd : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_PullChatListCmd";

        public Chat_EChatChannel chat_channel;
        public int min_chat_msg_sn;
        public int remote_user_id;
        public int this_user_id;

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("c", "chat_channel", ChatFieldKind.Enum, "Chat_EChatChannel", 1, 0, 0),
            new ChatField("b", "min_chat_msg_sn", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("r", "remote_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("t", "this_user_id", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Keys are added in letter order b, c, r, t rather than the order Fid2Field lists them,
        /// and the channel enum goes out as its int value.
        /// </summary>
        protected internal override void WriteFields(JsonObject o) {
            o.Add("b", min_chat_msg_sn);
            o.Add("c", (int) chat_channel);
            o.Add("r", remote_user_id);
            o.Add("t", this_user_id);
        }
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("b", out v) && v != null) min_chat_msg_sn = ChatCodec.ToInt(v);
            // The int is cast straight to Chat_EChatChannel, and a C# enum cast does not check
            // that the number names a member, so an unknown channel number is kept as that number.
            if (j.TryGet("c", out v) && v != null) chat_channel = (Chat_EChatChannel) ChatCodec.ToInt(v);
            if (j.TryGet("r", out v) && v != null) remote_user_id = ChatCodec.ToInt(v);
            if (j.TryGet("t", out v) && v != null) this_user_id = ChatCodec.ToInt(v);
        }
        protected internal override void VerifyLengths() {
        }
    }
}
