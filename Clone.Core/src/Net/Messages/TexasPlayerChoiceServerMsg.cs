/*
 * Message 0x2004 carrying cPos, ucWaitTime, ucTotalWaitTime, cTemp, iChoices and three long chip
 * amounts after the common header. Both WriteFields and ReadFields walk these fields in
 * declaration order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasPlayerChoiceServerMsg : NetMsg
    {
        public const string LuaClass = "TexasPlayerChoiceServerMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2004;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cPos;
        /// <summary>
        /// ucWaitTime and ucTotalWaitTime are sbytes written with SByte, so each holds -128 to 127.
        /// </summary>
        public sbyte      ucWaitTime;
        public sbyte      ucTotalWaitTime;
        /// <summary>
        /// cTemp is part of the layout: removing it from either method would shift iChoices and the
        /// longs by one byte.
        /// </summary>
        public sbyte      cTemp;
        public int        iChoices;
        public long       llCurRoundChips;
        public long       llMyBetChips;
        public long       llMaxBetChips;

        public TexasPlayerChoiceServerMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2004;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2004; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(ucWaitTime);
            w.SByte(ucTotalWaitTime);
            w.SByte(cTemp);
            // The layout is four sbytes, then this int, then three longs. With C# sizes, the body
            // after the header is 4 + 4 + 24 = 32 bytes.
            w.Int32(iChoices);
            w.Int64(llCurRoundChips);
            w.Int64(llMyBetChips);
            w.Int64(llMaxBetChips);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            ucWaitTime = r.SByte();
            ucTotalWaitTime = r.SByte();
            cTemp = r.SByte();
            iChoices = r.Int32();
            llCurRoundChips = r.Int64();
            llMyBetChips = r.Int64();
            llMaxBetChips = r.Int64();
        }
    }
}
