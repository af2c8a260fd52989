/*
 * Carries one match update: a match id, its state and three integer odds values. It has no strings
 * and no nested objects, so WriteFields and ReadFields map each field straight to an int under
 * keys "a" to "e", and VerifyLengths has nothing to do.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>世界杯比赛信息 - C#原生</summary>
    /// <remarks>用于更新比赛的信息</remarks>
    public sealed class Chat_FifaMatchInfo : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_FifaMatchInfo";

        /// <summary> 比赛id，唯一描述一场世界杯比赛</summary>
        public Int32 match_id;
        /// <summary>比赛状态</summary>
        public Chat_EFifaMatchState state;
        /// <summary> 第一个赔率</summary>
        public Int32 odds1;
        /// <summary>第二个赔率</summary>
        public Int32 odds2;
        /// <summary>第三个赔率</summary>
        public Int32 odds3;

        /// <summary>
        /// Same constant 0 as the other message classes here.
        /// </summary>
        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "match_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "state", ChatFieldKind.Enum, "Chat_EFifaMatchState", 1, 0, 0),
            new ChatField("c", "odds1", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "odds2", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "odds3", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        /// <summary>
        /// The state enum is written as its int value; the three odds are plain Int32 values with
        /// no scaling done here.
        /// </summary>
        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            o.Add("a", match_id);
            o.Add("b", (int)state);
            o.Add("c", odds1);
            o.Add("d", odds2);
            o.Add("e", odds3);
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            // Each key updates its field only when it is present and non-null, so a partial object
            // changes just the fields it names; for example, {"b":2} sets state to 2 and keeps
            // match_id and the odds.
            if (j.TryGet("a", out v) && v != null) match_id = ChatCodec.ToInt(v);
            if (j.TryGet("b", out v) && v != null) state = (Chat_EFifaMatchState)ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) odds1 = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) odds2 = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) odds3 = ChatCodec.ToInt(v);
        }

        /// <summary>
        /// Left empty because no field has a length limit in Fid2Field.
        /// </summary>
        protected internal override void VerifyLengths()
        {
        }
    }
}
