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
    public sealed class TexasPlayerMakeChoiceNotice : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos = default;
        public sbyte cChoice = default;
        public long llChips = default;
        public const string LuaClass = "TexasPlayerMakeChoiceNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public const ushort MsgID = 8198;
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public TexasPlayerMakeChoiceNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cChoice);
            w.Int64(llChips);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cChoice = r.SByte();
            llChips = r.Int64();
        }
    }
}
