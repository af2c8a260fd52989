// =====================================================================
// THIS FILE IS GENERATED - DO NOT EDIT BY HAND.
//
// Source:  Message/TexasHoldEmMsgs.lua
//
// Unmodeled fields and messages report a WireFormatException when used.
// =====================================================================
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasSendFlopCardNotice : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte[] cCard = new sbyte[3];
        public const string LuaClass = "TexasSendFlopCardNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public const ushort MsgID = 8199;
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public TexasSendFlopCardNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8199;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(cCard, 3, "TexasSendFlopCardNotice.cCard");
            for (int i = 0; i < 3; i++)
            {
                w.SByte(cCard[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cCard = new sbyte[3];
            for (int i = 0; i < 3; i++)
            {
                cCard[i] = r.SByte();
            }
        }
    }
}
