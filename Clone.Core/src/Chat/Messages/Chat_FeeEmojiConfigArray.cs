/*
 * Wraps a list of Chat_FeeEmojiConfig records as a single chat message stored under key a, whose
 * Fid2Field entry gives a cap of 20. Reading fills the existing list through
 * ChatCodec.ReadCustomArray, and VerifyLengths passes the same cap to ClampList before each
 * element checks its own fields.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_FeeEmojiConfigArray : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_FeeEmojiConfigArray";

        public List<Chat_FeeEmojiConfig> data_array = new List<Chat_FeeEmojiConfig>();

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", ChatCodec.CustomArray(data_array));
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_FeeEmojiConfig());
        }

        protected internal override void VerifyLengths()
        {
            ChatCodec.ClampList(data_array, 20, "data_array");
            // Runs after the list has gone through ClampList, so the per-element checks see the
            // list as ClampList left it.
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "data_array", ChatFieldKind.Custom, "Chat_FeeEmojiConfig", 20, 0, 0),
        };
    }
}
