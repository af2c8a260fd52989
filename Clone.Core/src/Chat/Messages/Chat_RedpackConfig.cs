/*
 * Settings message holding nine integer redpack_ fields mapped onto keys a through i, in the same
 * order in WriteFields, ReadFields and Fid2Field. It has the same shape as Chat_ChatConfig: no
 * strings or lists, so VerifyLengths is empty, and a key that is absent or null on read leaves its
 * field unchanged.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_RedpackConfig : ChatMessage
    {
        /// <summary>
        /// Same id 0 as the other non-heartbeat messages, so code that must tell this type apart
        /// from them has to use GetMsgName or the type itself.
        /// </summary>
        public const int MsgID = 0;
        public const string LuaClass = "Chat_RedpackConfig";

        public int redpack_single_min;
        public int redpack_single_max;
        public int redpack_send_num_min;
        public int redpack_send_num_max;
        public int redpack_tax_factor;
        public int redpack_gold_remain;
        public int redpack_expire_seconds;
        public int redpack_thanks_text_vip;
        public int redpack_single_min_origin;

        public override int msg_id => MsgID;
        public override string GetMsgName() => LuaClass;

        public override ChatField[] Fields => Fid2Field;

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", redpack_single_min);
            o.Add("b", redpack_single_max);
            o.Add("c", redpack_send_num_min);
            o.Add("d", redpack_send_num_max);
            o.Add("e", redpack_tax_factor);
            o.Add("f", redpack_gold_remain);
            o.Add("g", redpack_expire_seconds);
            o.Add("h", redpack_thanks_text_vip);
            o.Add("i", redpack_single_min_origin);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object v;
            // Every key goes through ToInt on its own; no check here relates one field to another,
            // such as redpack_single_min against redpack_single_max.
            if (j.TryGet("a", out v) && v != null) redpack_single_min = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) redpack_single_max = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) redpack_send_num_min = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) redpack_send_num_max = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) redpack_tax_factor = ChatCodec.ToInt(v);
            if (j.TryGet("f", out v) && v != null) redpack_gold_remain = ChatCodec.ToInt(v);
            if (j.TryGet("g", out v) && v != null) redpack_expire_seconds = ChatCodec.ToInt(v);
            if (j.TryGet("h", out v) && v != null) redpack_thanks_text_vip = ChatCodec.ToInt(v);
            if (j.TryGet("i", out v) && v != null) redpack_single_min_origin = ChatCodec.ToInt(v);
        }

        /// <summary>
        /// Empty: all nine fields are ints whose Fid2Field entries give a count of 1 and a length
        /// of 0.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }

        /// <summary>
        /// Each entry pairs the wire key with the field name, kind and type name; the order here is
        /// the order anything walking Fields will see.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "redpack_single_min", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "redpack_single_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "redpack_send_num_min", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "redpack_send_num_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "redpack_tax_factor", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("f", "redpack_gold_remain", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("g", "redpack_expire_seconds", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("h", "redpack_thanks_text_vip", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("i", "redpack_single_min_origin", ChatFieldKind.Base, "int", 1, 0, 0),
        };
    }
}
