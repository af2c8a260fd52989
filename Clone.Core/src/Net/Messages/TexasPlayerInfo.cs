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
    public sealed class TexasPlayerInfo : WireStruct
    {
        public const string LuaClass = "TexasPlayerInfo";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public sbyte cPos = default;
        public sbyte cPlayGame = default;
        public sbyte cCurRoundState = default;
        public long llCurBetChips = default;
        public long llChips = default;

        public TexasPlayerInfo() { }

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            w.SByte(cPlayGame);
            w.SByte(cCurRoundState);
            w.Int64(llCurBetChips);
            w.Int64(llChips);
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cPlayGame = r.SByte();
            cCurRoundState = r.SByte();
            llCurBetChips = r.Int64();
            llChips = r.Int64();
        }
    }
}
