/*
 * Defines message 9990, which wraps one Chat_ChatConfig under key "d". Every step is delegated to
 * that nested object: EncodeToJson on write, ChatCodec.AsObject then DecodeFromJson on read, and
 * VerifyFieldLength for the length check.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C
    public sealed class Chat_SC_NoticeChatConfig_Msg : ChatMessage
    {
        public const int MsgID = 9990;
        public const string LuaClass = "Chat_SC_NoticeChatConfig_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Allocated at construction so all three methods can call into it; ReadFields fills it in
        /// place, and a missing "d" leaves it as freshly built.
        /// </summary>
        public Chat_ChatConfig data = new Chat_ChatConfig(); // idx:1 id:"d" kind:"custom" type:"Chat_ChatConfig" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_ChatConfig", 1, 0, 0),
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
