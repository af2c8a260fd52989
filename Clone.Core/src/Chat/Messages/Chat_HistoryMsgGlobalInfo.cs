using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>
    /// The history summary nested in Chat_VerifyAuthRst under "a". Nothing reads its fields, so it
    /// carries none: it travels as an empty object, and keys a peer sends in it are skipped.
    /// </summary>
    public sealed class Chat_HistoryMsgGlobalInfo : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_HistoryMsgGlobalInfo";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public static readonly ChatField[] Fid2Field = new ChatField[0];

        protected internal override void WriteFields(JsonObject o)
        {
        }

        protected internal override void ReadFields(JsonObject j)
        {
        }

        protected internal override void VerifyLengths()
        {
        }
    }
}
