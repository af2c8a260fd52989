/*
 * Encodes message 0x200D: after the common header come two sbytes (cPos, cRet), an int (iJQ) and a
 * long (llCurDealJQ), read back in the same order. The constructor presets header version 3 and
 * the id. ReadFields overwrites the header with the decoded one, so a received message keeps the
 * sender's values.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasBonusDealerNotice : NetMsg
    {
        public const string LuaClass = "TexasBonusDealerNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x200D;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        public sbyte      cRet;
        public int        iJQ;
        public long       llCurDealJQ;

        public TexasBonusDealerNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200D;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200D; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cRet);
            w.Int32(iJQ);
            w.Int64(llCurDealJQ);
        }
        /// <summary>
        /// Reads must mirror WriteFields exactly; swapping the int and the long here would shift
        /// every later byte.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cRet = r.SByte();
            iJQ = r.Int32();
            llCurDealJQ = r.Int64();
        }
    }
}
