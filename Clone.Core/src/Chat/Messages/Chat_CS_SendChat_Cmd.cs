/*
 * Defines message 9986, which carries a token, a user ID and a nested Chat_SendChatCmd under "t",
 * "a" and "d". The nested object is encoded into its own JSON object by EncodeToJson and stored
 * under "d". On read, ChatCodec.AsObject is given the raw value and the field name "data", and its
 * result is handed to the nested DecodeFromJson.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // C→S
    public sealed class Chat_CS_SendChat_Cmd : ChatMessage
    {
        public const int MsgID = 9986;
        public const string LuaClass = "Chat_CS_SendChat_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public string auth_token = ""; // idx:1 id:"t" kind:"base" type:"string" c_len:16 array:1 op:0 default:
        public int user_id; // idx:2 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Allocated at construction; ReadFields decodes into this instance, and WriteFields and
        /// VerifyLengths call it without a null check.
        /// </summary>
        public Chat_SendChatCmd data = new Chat_SendChatCmd(); // idx:3 id:"d" kind:"custom" type:"Chat_SendChatCmd" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("t", "auth_token", ChatFieldKind.Base, "string", 1, 16, 0),
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_SendChatCmd", 1, 0, 0),
        };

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
            // The token is limited first, then the nested object checks its own fields through
            // VerifyFieldLength.
            data.VerifyFieldLength();
        }
    }
}
