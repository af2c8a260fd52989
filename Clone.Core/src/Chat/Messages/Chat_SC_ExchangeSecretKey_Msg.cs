/*
 * Defines message 4 with the same layout as message 3: one string under key "h". VerifyLengths
 * checks it against a limit of 16, and ReadFields reads it only when the key is present and
 * non-null.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C handshake
    public sealed class Chat_SC_ExchangeSecretKey_Msg : ChatMessage
    {
        public const int MsgID = 4;
        public const string LuaClass = "Chat_SC_ExchangeSecretKey_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// An absent or null "h" leaves this at "", so after decoding, a missing value looks the
        /// same as an empty one.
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
