/*
 * Request 0x200E whose entire payload is the common header, stamped with version 3 and the id at
 * construction and read back into a new MsgHeadDef on decode.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasEscapeReq : NetMsg
    {
        public const string LuaClass = "TexasEscapeReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x200E;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef

        public TexasEscapeReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200E;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200E; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            // With no other fields, this header is the only thing WriteFields emits, so the
            // encoded body is exactly one MsgHeadDef.
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
