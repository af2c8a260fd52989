/*
 * Message 0x2012 whose payload after the common header is one long, llCurJQ, written and read in
 * that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasJPMsg : NetMsg
    {
        public const string LuaClass = "TexasJPMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2012;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        /// <summary>
        /// Also present in TexasHitJPMsg, where it is written right after iUserId; here it is the
        /// only body field.
        /// </summary>
        public long       llCurJQ;

        public TexasJPMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2012;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2012; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llCurJQ);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Reading the header replaces the one set in the constructor, so version and type
            // afterwards are the decoded values.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llCurJQ = r.Int64();
        }
    }
}
