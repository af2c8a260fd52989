/*
 * Defines message 10000, which sends two integers: user_id under key "a" and adverstising_type
 * under key "b". ReadFields converts each present, non-null value through ChatCodec.ToInt and
 * leaves a missing one at its current value, which is 0 on a new object.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // C→S
    public sealed class Chat_CS_NeedAdvertisingRobot_Cmd : ChatMessage
    {
        public const int MsgID = 10000;
        public const string LuaClass = "Chat_CS_NeedAdvertisingRobot_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public int user_id; // idx:1 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int adverstising_type; // idx:2 id:"b" kind:"base" type:"int" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "adverstising_type", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", user_id);
            o.Add("b", adverstising_type);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("a", out _v) && _v != null) user_id = ChatCodec.ToInt(_v);
            if (j.TryGet("b", out _v) && _v != null) adverstising_type = ChatCodec.ToInt(_v);
        }

        /// <summary>
        /// Empty because neither field is a string or a nested object, so no length limit applies;
        /// both table entries list 0 where string fields list their limit.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }
    }
}
