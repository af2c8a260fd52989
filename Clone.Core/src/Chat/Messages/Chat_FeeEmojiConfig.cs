/*
 * Carries one fee-emoji configuration entry of three integers and maps it to and from a JSON
 * object whose keys are the single letters a, b and c. WriteFields and ReadFields use the same
 * letters as the Fid2Field table. VerifyLengths has nothing to limit because no field is a string.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages {
    public sealed class Chat_FeeEmojiConfig : ChatMessage {
        public const int MsgID = 0;
        public const string LuaClass = "Chat_FeeEmojiConfig";

        public int id;
        public int price;
        public int currency_type;

        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "price", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "currency_type", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        public override int msg_id { get { return 0; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        protected internal override void WriteFields(JsonObject o) {
            o.Add("a", id);
            o.Add("b", price);
            o.Add("c", currency_type);
        }
        /// <summary>
        /// Each key is read only when it is present and non-null, so a missing key leaves the field
        /// as it was; for input {"b": 30} only price becomes 30.
        /// </summary>
        protected internal override void ReadFields(JsonObject j) {
            object v;
            if (j.TryGet("a", out v) && v != null) id = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) price = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) currency_type = ChatCodec.ToInt(v);
        }
        protected internal override void VerifyLengths() {
        }
    }
}
