/*
 * Defines message 5, whose one field is a Chat_EResponseCode sent under key "d" as its integer
 * value. ReadFields casts the converted integer back to the enum, and a C# enum cast keeps any
 * integer, including one that names no member.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    // S→C kick
    public sealed class Chat_SC_KickPlayerSession_Cmd : ChatMessage
    {
        public const int MsgID = 5;
        public const string LuaClass = "Chat_SC_KickPlayerSession_Cmd";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Starts as Chat_EResponseCode.Invalid and stays that way when "d" is missing or null.
        /// </summary>
        public Chat_EResponseCode data = Chat_EResponseCode.Invalid; // idx:1 id:"d" kind:"enum" type:"Chat_EResponseCode" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", (int)data);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("d", out _v) && _v != null) data = (Chat_EResponseCode)ChatCodec.ToInt(_v);
        }

        protected internal override void VerifyLengths()
        {
        }
    }
}
