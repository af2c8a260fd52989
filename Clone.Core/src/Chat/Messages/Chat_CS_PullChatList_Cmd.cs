/*
 * Defines message 9989, which carries an auth token, a user ID and a nested Chat_PullChatListCmd
 * under the keys "t", "a" and "d". Writing and reading go key by key, and the nested object is
 * encoded through its own EncodeToJson and decoded through its own DecodeFromJson. VerifyLengths
 * covers both levels: it limits the token to 16, then asks the nested object to check its own
 * fields.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_CS_PullChatList_Cmd : ChatMessage
    {
        public const int MsgID = 9989;
        public const string LuaClass = "Chat_CS_PullChatList_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public string auth_token = ""; // idx:1 id:"t" kind:"base" type:"string" c_len:16 array:1 op:0 default:
        public int user_id; // idx:2 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Created at construction, so WriteFields and VerifyLengths can call into it directly;
        /// ReadFields fills this same instance rather than assigning a new one.
        /// </summary>
        public Chat_PullChatListCmd data = new Chat_PullChatListCmd(); // idx:3 id:"d" kind:"custom" type:"Chat_PullChatListCmd" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("t", "auth_token", ChatFieldKind.Base, "string", 1, 16, 0),
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_PullChatListCmd", 1, 0, 0),
        };

        /// <summary>
        /// Keys are added in the order a, d, t, not in the t, a, d order of Fid2Field.
        /// </summary>
        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", user_id);
            o.Add("d", data.EncodeToJson());
            o.Add("t", auth_token);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("a", out _v) && _v != null) user_id = ChatCodec.ToInt(_v);
            if (j.TryGet("d", out _v) && _v != null) data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
            if (j.TryGet("t", out _v) && _v != null) auth_token = ChatCodec.ToStr(_v);
        }

        protected internal override void VerifyLengths()
        {
            auth_token = ChatCodec.ClampString(auth_token, 16, "auth_token");
            data.VerifyFieldLength();
        }
    }
}
