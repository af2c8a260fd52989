/*
 * Message 0x2014 with llHitJPJQ, a fixed block of five cCard values, and cType after the common
 * header, processed in that order on both sides.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasIHitJPMsg : NetMsg
    {
        public const string LuaClass = "TexasIHitJPMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2014;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public long       llHitJPJQ;
        /// <summary>
        /// Exactly 5 entries are sent and received; the array length is part of the layout, not a
        /// variable count.
        /// </summary>
        public sbyte[]    cCard = new sbyte[5];
        public sbyte      cType;

        public TexasIHitJPMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2014;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2014; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llHitJPJQ);
            // The length is checked against 5, with the label TexasIHitJPMsg.cCard, before the
            // loop indexes entries 0 to 4.
            WireInit.CheckLength(cCard, 5, "TexasIHitJPMsg.cCard");
            for (int i = 0; i < 5; i++) w.SByte(cCard[i]);
            w.SByte(cType);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llHitJPJQ = r.Int64();
            // A fresh 5-element array is made before reading, so decoding never writes into an
            // array the caller supplied.
            cCard = new sbyte[5];
            for (int i = 0; i < 5; i++) cCard[i] = r.SByte();
            cType = r.SByte();
        }
    }
}
