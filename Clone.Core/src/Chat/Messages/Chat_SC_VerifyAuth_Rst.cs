/*
 * Defines message 4609, which wraps one Chat_VerifyAuthRst under key "d"; message 4608, one ID
 * lower, carries the user ID, verison_no and token. Nothing here interprets the result: encoding,
 * decoding and length checks all go to the nested object.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C verify
    public sealed class Chat_SC_VerifyAuth_Rst : ChatMessage
    {
        public const int MsgID = 4609;
        public const string LuaClass = "Chat_SC_VerifyAuth_Rst";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Allocated at construction and decoded in place by ReadFields rather than replaced, so
        /// WriteFields and VerifyLengths call it directly.
        /// </summary>
        public Chat_VerifyAuthRst data = new Chat_VerifyAuthRst(); // idx:1 id:"d" kind:"custom" type:"Chat_VerifyAuthRst" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_VerifyAuthRst", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", data.EncodeToJson());
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("d", out _v) && _v != null) data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }

        protected internal override void VerifyLengths()
        {
            data.VerifyFieldLength();
        }
    }
}
