/*
 * Defines message 9992, which wraps one Chat_PlayerInfoPage under key "d"; message 4865 carries
 * the same page type as friend_data under "b". Writing, reading and length checks all go through
 * the nested page's own methods.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C
    public sealed class Chat_SC_NoticeUnReadPrivateChannel_Rst : ChatMessage
    {
        public const int MsgID = 9992;
        public const string LuaClass = "Chat_SC_NoticeUnReadPrivateChannel_Rst";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public Chat_PlayerInfoPage data = new Chat_PlayerInfoPage(); // idx:1 id:"d" kind:"custom" type:"Chat_PlayerInfoPage" c_len:0 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Custom, "Chat_PlayerInfoPage", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", data.EncodeToJson());
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            // A present, non-null value under "d" goes through ChatCodec.AsObject and is then
            // decoded into the existing page; otherwise the page is left as it was.
            if (j.TryGet("d", out _v) && _v != null) data.DecodeFromJson(ChatCodec.AsObject(_v, "data"));
        }

        protected internal override void VerifyLengths()
        {
            data.VerifyFieldLength();
        }
    }
}
