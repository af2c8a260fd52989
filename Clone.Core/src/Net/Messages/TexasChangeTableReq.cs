/*
 * Request 0x2016 with no payload beyond the common header: the constructor stamps version 3 and
 * the id, WriteFields emits only that header, and ReadFields only reads it back.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasChangeTableReq : NetMsg
    {
        public const string LuaClass = "TexasChangeTableReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        /// <summary>
        /// MsgID, the constructor's iMsgType and WireMsgId each hold 0x2016 separately and have to
        /// be edited together.
        /// </summary>
        public const ushort MsgID = 0x2016;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef

        public TexasChangeTableReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2016;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2016; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
