/*
 * Defines message 9993 with two integers: reason_id under "a" and last_lock_time under "b". Both
 * are written as they are and read through ChatCodec.ToInt. Each keeps its current value when its
 * key is missing or null.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_SC_ChatForbidden_Msg : ChatMessage
    {
        public const int MsgID = 9993;
        public const string LuaClass = "Chat_SC_ChatForbidden_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public int reason_id; // idx:1 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// A plain int; the code gives it no unit or range, and a value missing from the JSON stays
        /// 0 on a new object.
        /// </summary>
        public int last_lock_time; // idx:2 id:"b" kind:"base" type:"int" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "reason_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "last_lock_time", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", reason_id);
            o.Add("b", last_lock_time);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("a", out _v) && _v != null) reason_id = ChatCodec.ToInt(_v);
            if (j.TryGet("b", out _v) && _v != null) last_lock_time = ChatCodec.ToInt(_v);
        }

        /// <summary>
        /// Empty because both fields are integers with no length limit.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }
    }
}
