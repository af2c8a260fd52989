/*
 * Message 0x2011 with a two-entry cCard array, then cRet, cTemp and sTemp, after the common
 * header, written and read in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasMyCardMsg : NetMsg
    {
        public const string LuaClass = "TexasMyCardMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2011;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        /// <summary>
        /// Fixed at 2 entries; the serialisers always move exactly two sbytes for it.
        /// </summary>
        public sbyte[]    cCard = new sbyte[2];
        public sbyte      cRet;
        public sbyte      cTemp;
        public short      sTemp;

        public TexasMyCardMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2011;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2011; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The loop indexes 0 and 1, so the length is checked against 2 first. The body after
            // the header is then 2 + 1 + 1 sbytes and one short.
            WireInit.CheckLength(cCard, 2, "TexasMyCardMsg.cCard");
            for (int i = 0; i < 2; i++) w.SByte(cCard[i]);
            w.SByte(cRet);
            w.SByte(cTemp);
            w.Int16(sTemp);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Reallocated to 2 entries before filling, so a decoded message always has a
            // two-element cCard.
            cCard = new sbyte[2];
            for (int i = 0; i < 2; i++) cCard[i] = r.SByte();
            cRet = r.SByte();
            cTemp = r.SByte();
            sTemp = r.Int16();
        }
    }
}
