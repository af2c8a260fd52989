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
    public sealed class TexasPlayerMakeChoiceReq : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cChoice = default;
        public sbyte cTimeUp = default;
        public long llChips = default;
        public const string LuaClass = "TexasPlayerMakeChoiceReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public const ushort MsgID = 8197;
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public TexasPlayerMakeChoiceReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cChoice);
            w.SByte(cTimeUp);
            w.Int64(llChips);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cChoice = r.SByte();
            cTimeUp = r.SByte();
            llChips = r.Int64();
        }
    }
}
