/*
 * Carries message 0x2000: two long totals, four seat positions, five cDeskCard values and a player
 * count follow the common header. WriteFields and ReadFields process the fields in declaration
 * order. The five-entry array is the only fixed-size block; its length is checked before writing
 * and it is reallocated before reading.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasDeskNotice : NetMsg
    {
        public const string LuaClass = "TexasDeskNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2000;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public long       llPoolJQ;
        public long       llDealerJQ;
        public sbyte      cCurPos;
        public sbyte      cBigBlindPos;
        public sbyte      cSmallBlindPos;
        public sbyte      cButtonPos;
        /// <summary>
        /// Always exactly 5 entries on the wire; the writer indexes 0 to 4, so a shorter array
        /// cannot be sent.
        /// </summary>
        public sbyte[]    cDeskCard = new sbyte[5];
        /// <summary>
        /// cPlayerNum is written after the card array, so it sits last in the payload.
        /// </summary>
        public sbyte      cPlayerNum;

        public const string LuaCustomStream = "lua/TexasHoldEmMsgs.lua:91";

        public TexasDeskNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2000;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2000; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llPoolJQ);
            w.Int64(llDealerJQ);
            w.SByte(cCurPos);
            w.SByte(cBigBlindPos);
            w.SByte(cSmallBlindPos);
            w.SByte(cButtonPos);
            // After the header the payload is 2 longs, 4 position sbytes, 5 card sbytes and 1
            // count sbyte, 12 values in all. If each is written at its C# size, that is 16 + 4 + 5
            // + 1 = 26 bytes.
            WireInit.CheckLength(cDeskCard, 5, "TexasDeskNotice.cDeskCard");
            for (int i = 0; i < 5; i++) w.SByte(cDeskCard[i]);
            w.SByte(cPlayerNum);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llPoolJQ = r.Int64();
            llDealerJQ = r.Int64();
            cCurPos = r.SByte();
            cBigBlindPos = r.SByte();
            cSmallBlindPos = r.SByte();
            cButtonPos = r.SByte();
            // Reallocating to 5 entries means a received message always exposes a 5-element array,
            // regardless of what the field held before.
            cDeskCard = new sbyte[5];
            for (int i = 0; i < 5; i++) cDeskCard[i] = r.SByte();
            cPlayerNum = r.SByte();
        }
        protected internal override void ReadTrailer(WireReader r) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
        protected internal override void WriteTrailer(WireWriter w) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }
}
