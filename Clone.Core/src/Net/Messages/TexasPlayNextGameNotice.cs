/*
 * Notice 0x2018 with cPos and cRet as single sbytes after the common header; WriteFields and
 * ReadFields both go header, cPos, cRet.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasPlayNextGameNotice : NetMsg
    {
        public const string LuaClass = "TexasPlayNextGameNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        /// <summary>
        /// 0x2018 also appears in the constructor and in WireMsgId; keeping the three in step keeps
        /// outgoing headers consistent with the reported id.
        /// </summary>
        public const ushort MsgID = 0x2018;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        public sbyte      cRet;

        public TexasPlayNextGameNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2018;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2018; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cRet);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Decoding replaces the preset header, so the version 3 from the constructor survives
            // only if the sender also wrote 3.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cRet = r.SByte();
        }
    }
}
