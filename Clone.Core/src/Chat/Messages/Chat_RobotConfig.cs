/*
 * Holds a single integer setting, sell_min_limit, under key a, read, written and described in
 * Fid2Field the same way as the integer config messages. A missing or null a leaves the value as
 * it was, 0 for a new instance.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_RobotConfig : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_RobotConfig";

        public int sell_min_limit;

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", sell_min_limit);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) sell_min_limit = ChatCodec.ToInt(v);
        }

        /// <summary>
        /// Nothing to check for a lone int.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "sell_min_limit", ChatFieldKind.Base, "int", 1, 0, 0),
        };
    }
}
