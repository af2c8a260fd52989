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
    public sealed class TexasPoolWinnerMsg : WireStruct
    {
        public const string LuaClass = "TexasPoolWinnerMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public sbyte[] cPos = new sbyte[9];
        public sbyte[] cRelatedPos = new sbyte[9];
        public long[] llWinChips = new long[9];
        public long[] llWinChipsOrigin = new long[9];

        public TexasPoolWinnerMsg() { }

        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(cPos, 9, "TexasPoolWinnerMsg.cPos");
            for (int i = 0; i < 9; i++)
            {
                w.SByte(cPos[i]);
            }
            WireInit.CheckLength(cRelatedPos, 9, "TexasPoolWinnerMsg.cRelatedPos");
            for (int i = 0; i < 9; i++)
            {
                w.SByte(cRelatedPos[i]);
            }
            WireInit.CheckLength(llWinChips, 9, "TexasPoolWinnerMsg.llWinChips");
            for (int i = 0; i < 9; i++)
            {
                w.Int64(llWinChips[i]);
            }
            WireInit.CheckLength(llWinChipsOrigin, 9, "TexasPoolWinnerMsg.llWinChipsOrigin");
            for (int i = 0; i < 9; i++)
            {
                w.Int64(llWinChipsOrigin[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = new sbyte[9];
            for (int i = 0; i < 9; i++)
            {
                cPos[i] = r.SByte();
            }
            cRelatedPos = new sbyte[9];
            for (int i = 0; i < 9; i++)
            {
                cRelatedPos[i] = r.SByte();
            }
            llWinChips = new long[9];
            for (int i = 0; i < 9; i++)
            {
                llWinChips[i] = r.Int64();
            }
            llWinChipsOrigin = new long[9];
            for (int i = 0; i < 9; i++)
            {
                llWinChipsOrigin[i] = r.Int64();
            }
        }
    }
}
