/*
 * Holds the limits tied to one VIP level (friend count, daily gift giving and claiming, gift
 * storage, two JQ-named limits and applications). It maps them to and from a JSON object whose
 * keys a to h follow the table order. All eight fields are integers, so VerifyLengths is empty and
 * no value is Base64-encoded.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_VipConfig : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_VipConfig";

        /// <summary>
        /// All fields default to 0, and ReadFields leaves a field at its value when its key is
        /// missing or null. On a new instance, a config carrying only {"h": 3} yields vip_level 3
        /// with every limit still 0.
        /// </summary>
        public int friend_max;
        public int day_gift_give_max;
        public int gift_storage_max;
        public int day_gift_claim_max;
        public int gift_user_JQ_max;
        public int gift_JQ;
        public int apply_max;
        public int vip_level;

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "friend_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "day_gift_give_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "gift_storage_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "day_gift_claim_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "gift_user_JQ_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("f", "gift_JQ", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("g", "apply_max", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("h", "vip_level", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Here the write order a to h matches both the field declarations and Fid2Field, so the
        /// table, the writer and the reader line up entry by entry.
        /// </summary>
        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", friend_max);
            o.Add("b", day_gift_give_max);
            o.Add("c", gift_storage_max);
            o.Add("d", day_gift_claim_max);
            o.Add("e", gift_user_JQ_max);
            o.Add("f", gift_JQ);
            o.Add("g", apply_max);
            o.Add("h", vip_level);
        }
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) friend_max = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) day_gift_give_max = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) gift_storage_max = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) day_gift_claim_max = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) gift_user_JQ_max = ChatCodec.ToInt(v);
            if (j.TryGet("f", out v) && v != null) gift_JQ = ChatCodec.ToInt(v);
            if (j.TryGet("g", out v) && v != null) apply_max = ChatCodec.ToInt(v);
            if (j.TryGet("h", out v) && v != null) vip_level = ChatCodec.ToInt(v);
        }
        protected internal override void VerifyLengths() {
        }
    }
}
