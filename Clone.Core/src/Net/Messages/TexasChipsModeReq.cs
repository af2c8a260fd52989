/*
 * Request 0x2001 carrying cMakeUpMode, cTemp and sTemp after the common header; both serialisers
 * walk the fields in declaration order: sbyte, sbyte, short.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasChipsModeReq : NetMsg
    {
        public const string LuaClass = "TexasChipsModeReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2001;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cMakeUpMode;
        /// <summary>
        /// cTemp and sTemp are written and read like the other fields, so they occupy wire space
        /// even when left at their default of zero.
        /// </summary>
        public sbyte      cTemp;
        public short      sTemp;

        public TexasChipsModeReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2001;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2001; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cMakeUpMode);
            w.SByte(cTemp);
            // sTemp goes out through Int16, matching its short type; changing either side alone
            // would misalign the layout.
            w.Int16(sTemp);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cMakeUpMode = r.SByte();
            cTemp = r.SByte();
            sTemp = r.Int16();
        }
    }
}
