/*
 * Defines message 9988 with a response code "d", an integer param "p" and a string extra "e". The
 * code is sent as its integer value and cast back on read, so a number that matches no member
 * survives as an unnamed enum value. WriteFields and ReadFields use key order d, e, p, while
 * Fid2Field lists d, p, e.
 */
using System;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_SC_NoticeResponseCode_Msg : ChatMessage
    {
        public const int MsgID = 9988;
        public const string LuaClass = "Chat_SC_NoticeResponseCode_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        /// <summary>
        /// Invalid is the value left in place when "d" is missing or null.
        /// </summary>
        public Chat_EResponseCode data = Chat_EResponseCode.Invalid; // idx:1 id:"d" kind:"enum" type:"Chat_EResponseCode" c_len:0 array:1 op:0 default:0
        public int param; // idx:2 id:"p" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Starts empty; VerifyLengths applies the limit of 32 listed for it in the table.
        /// </summary>
        public string extra = ""; // idx:3 id:"e" kind:"base" type:"string" c_len:32 array:1 op:0 default:

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("d", "data", ChatFieldKind.Enum, "Chat_EResponseCode", 1, 0, 0),
            new ChatField("p", "param", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "extra", ChatFieldKind.Base, "string", 1, 32, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("d", (int)data);
            o.Add("e", extra);
            o.Add("p", param);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("d", out _v) && _v != null) data = (Chat_EResponseCode)ChatCodec.ToInt(_v);
            if (j.TryGet("e", out _v) && _v != null) extra = ChatCodec.ToStr(_v);
            if (j.TryGet("p", out _v) && _v != null) param = ChatCodec.ToInt(_v);
        }

        protected internal override void VerifyLengths()
        {
            // Only extra has a limit here, 32; param and the response code need no check.
            extra = ChatCodec.ClampString(extra, 32, "extra");
        }
    }
}
