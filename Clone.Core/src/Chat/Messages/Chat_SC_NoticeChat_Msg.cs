/*
 * Defines message 9987, a wrapper around one Chat_ChatMsg stored under key "d". This class only
 * moves the nested object in and out of that key. The nested object's contents and length checks
 * are handled by its own EncodeToJson, DecodeFromJson and VerifyFieldLength.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C
    public sealed class Chat_SC_NoticeChat_Msg : ChatMessage
    {
        public const int MsgID = 9987;
        public const string LuaClass = "Chat_SC_NoticeChat_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public Chat_ChatMsg data = new Chat_ChatMsg(); // idx:1 id:"d" kind:"custom" type:"Chat_ChatMsg" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_ChatMsg", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", data.EncodeToJson());
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            // ChatCodec.AsObject receives the raw value and the field name "data" before the
            // nested decode runs; an absent or null "d" skips decoding entirely.
            if (j.TryGet("d", out _v) && _v != null) data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }

        protected internal override void VerifyLengths()
        {
            data.VerifyFieldLength();
        }
    }
}
