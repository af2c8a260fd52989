/*
 * Wraps a list of Chat_VipConfig records under key a with a cap of 20, the same shape and cap as
 * Chat_FeeEmojiConfigArray. Reading hands the existing list and a factory to ReadCustomArray;
 * VerifyLengths runs ClampList with that cap and then each record's own VerifyFieldLength.
 */
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_VipConfigArray : ChatMessage
    {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_VipConfigArray";

        public List<Chat_VipConfig> data_array = new List<Chat_VipConfig>();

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
            if (j.TryGet("a", out v) && v != null) ChatCodec.ReadCustomArray(data_array, v, () => new Chat_VipConfig());
        }

        protected internal override void VerifyLengths()
        {
            ChatCodec.ClampList(data_array, 20, "data_array");
            // Every element must be non-null, since VerifyFieldLength is called on each one.
            foreach (var e in data_array) e.VerifyFieldLength();
        }

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "data_array", ChatFieldKind.Custom, "Chat_VipConfig", 20, 0, 0),
        };
    }
}
