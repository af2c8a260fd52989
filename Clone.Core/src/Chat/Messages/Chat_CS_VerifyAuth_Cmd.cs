/*
 * Defines message 4608 with four flat fields: user ID "a", verison_no "b", an integer payload "d"
 * and a token "t" limited to 16. Unlike the other token-bearing commands here, its field table
 * lists the token last, in the same a, b, d, t order that WriteFields and ReadFields use.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // C→S verify
    public sealed class Chat_CS_VerifyAuth_Cmd : ChatMessage
    {
        public const int MsgID = 4608;
        public const string LuaClass = "Chat_CS_VerifyAuth_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public int user_id; // idx:1 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int verison_no; // idx:2 id:"b" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int data; // idx:3 id:"d" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Defaults to "", which is what WriteFields sends when no token has been set.
        /// </summary>
        public string auth_token = ""; // idx:4 id:"t" kind:"base" type:"string" c_len:16 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "verison_no", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "data", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("t", "auth_token", ChatFieldKind.Base, "string", 1, 16, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", user_id);
            o.Add("b", verison_no);
            o.Add("d", data);
            o.Add("t", auth_token);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            // Each key is optional: a missing key or a JSON null leaves that field as it was,
            // which is 0 for the integers on a fresh object.
            if (j.TryGet("a", out _v) && _v != null) user_id = ChatCodec.ToInt(_v);
            if (j.TryGet("b", out _v) && _v != null) verison_no = ChatCodec.ToInt(_v);
            if (j.TryGet("d", out _v) && _v != null) data = ChatCodec.ToInt(_v);
            if (j.TryGet("t", out _v) && _v != null) auth_token = ChatCodec.ToStr(_v);
        }

        protected internal override void VerifyLengths()
        {
            // Only the token has a length limit; the three integers pass through as converted.
            auth_token = ChatCodec.ClampString(auth_token, 16, "auth_token");
        }
    }
}
