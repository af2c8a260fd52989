/*
 * Defines the message with ID 3, which carries one string under JSON key "h". WriteFields and
 * ReadFields map the field to and from that key. VerifyLengths passes it through
 * ChatCodec.ClampString with the limit 16, the same limit its table entry lists.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // Handshake / session key exchange
    public sealed class Chat_CS_ExchangeSecretKey_Cmd : ChatMessage
    {
        public const int MsgID = 3;
        public const string LuaClass = "Chat_CS_ExchangeSecretKey_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Starts as an empty string, so a decoded message with no "h" key, or a null value under
        /// it, keeps "".
        /// </summary>
        public string data = ""; // idx:1 id:"h" kind:"base" type:"string" c_len:16 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("h", "data", ChatFieldKind.Base, "string", 1, 16, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("h", data);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("h", out _v) && _v != null) data = ChatCodec.ToStr(_v);
        }

        protected internal override void VerifyLengths()
        {
            data = ChatCodec.ClampString(data, 16, "data");
        }
    }
}
