/*
 * Carries message 0x2010: one small-blind seat and chip amount, then nine big-blind seats and nine
 * amounts, after the common header. Write and read orders match field by field: header,
 * cSmallBlindPos, the nine cBigBlindPos, llSmallBlindChip, then the nine llBigBlindChip.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasBlindNotice : NetMsg
    {
        public const string LuaClass = "TexasBlindNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2010;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public sbyte      cSmallBlindPos;
        /// <summary>
        /// Both arrays are sized 9, and the serialisers always move exactly 9 entries, so the array
        /// length is part of the wire layout.
        /// </summary>
        public sbyte[]    cBigBlindPos = new sbyte[9];
        public long       llSmallBlindChip;
        public long[]     llBigBlindChip = new long[9];

        public TexasBlindNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2010;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2010; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSmallBlindPos);
            // The loop below indexes 9 entries, so the length is checked against 9 first, with the
            // field name as the label. After the header, 20 values are written: 1 + 9 sbytes, then
            // 1 + 9 longs.
            WireInit.CheckLength(cBigBlindPos, 9, "TexasBlindNotice.cBigBlindPos");
            for (int i = 0; i < 9; i++) w.SByte(cBigBlindPos[i]);
            w.Int64(llSmallBlindChip);
            WireInit.CheckLength(llBigBlindChip, 9, "TexasBlindNotice.llBigBlindChip");
            for (int i = 0; i < 9; i++) w.Int64(llBigBlindChip[i]);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSmallBlindPos = r.SByte();
            // A fresh 9-element array is allocated before filling, so whatever array the caller
            // left in the field does not affect decoding.
            cBigBlindPos = new sbyte[9];
            for (int i = 0; i < 9; i++) cBigBlindPos[i] = r.SByte();
            llSmallBlindChip = r.Int64();
            llBigBlindChip = new long[9];
            for (int i = 0; i < 9; i++) llBigBlindChip[i] = r.Int64();
        }
    }
}
