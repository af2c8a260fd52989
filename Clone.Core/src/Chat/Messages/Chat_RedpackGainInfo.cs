/*
 * Records one claim on a red packet: who claimed it and how much gold they got, as two ints under
 * keys "a" and "b". With no strings or nested objects, encoding and decoding are direct, and
 * VerifyLengths is empty.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>红包领取信息 - C#原生</summary>
    /// <remarks>红包领取者和领取的信息</remarks>
    public sealed class Chat_RedpackGainInfo : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_RedpackGainInfo";

        /// <summary>领取红包人的id</summary>
        public Int32 user_id;
        /// <summary>领取红包的多少</summary>
        public Int32 gain_gold;

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "gain_gold", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            o.Add("a", user_id);
            o.Add("b", gain_gold);
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            // A missing or null key leaves its field as it was, so a fresh instance keeps 0.
            if (j.TryGet("a", out v) && v != null) user_id = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) gain_gold = ChatCodec.ToInt(v);
        }

        /// <summary>
        /// Empty because neither field has a length limit.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }
    }
}
