/*
 * Defines message 9991 with three flat fields: a token under "t", a user ID under "a" and an
 * integer payload under "d". WriteFields adds them in key order a, d, t. ReadFields converts each
 * present, non-null value and otherwise keeps the current one. VerifyLengths has only the token to
 * check, using the limit of 16 that the table lists for it.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_CS_PullUnReadPrivateChannel_Cmd : ChatMessage
    {
        public const int MsgID = 9991;
        public const string LuaClass = "Chat_CS_PullUnReadPrivateChannel_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public string auth_token = ""; // idx:1 id:"t" kind:"base" type:"string" c_len:16 array:1 op:0 default:
        public int user_id; // idx:2 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// A plain integer here, unlike the nested objects that the chat-list and send-chat
        /// commands carry under the same key "d".
        /// </summary>
        public int data; // idx:3 id:"d" kind:"base" type:"int" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("t", "auth_token", ChatFieldKind.Base, "string", 1, 16, 0),
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", user_id);
            o.Add("d", data);
            o.Add("t", auth_token);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("a", out _v) && _v != null) user_id = ChatCodec.ToInt(_v);
            if (j.TryGet("d", out _v) && _v != null) data = ChatCodec.ToInt(_v);
            if (j.TryGet("t", out _v) && _v != null) auth_token = ChatCodec.ToStr(_v);
        }

        protected internal override void VerifyLengths()
        {
            auth_token = ChatCodec.ClampString(auth_token, 16, "auth_token");
        }
    }
}
