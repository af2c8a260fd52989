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
    public sealed class TexasShowDown : WireStruct
    {
        public const string LuaClass = "TexasShowDown";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public sbyte cPos = default;
        public sbyte[] cCard = new sbyte[2];
        public sbyte cCardRetName = default;
        public sbyte[] cCardRet = new sbyte[5];

        public TexasShowDown() { }

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            WireInit.CheckLength(cCard, 2, "TexasShowDown.cCard");
            for (int i = 0; i < 2; i++)
            {
                w.SByte(cCard[i]);
            }
            w.SByte(cCardRetName);
            WireInit.CheckLength(cCardRet, 5, "TexasShowDown.cCardRet");
            for (int i = 0; i < 5; i++)
            {
                w.SByte(cCardRet[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cCard = new sbyte[2];
            for (int i = 0; i < 2; i++)
            {
                cCard[i] = r.SByte();
            }
            cCardRetName = r.SByte();
            cCardRet = new sbyte[5];
            for (int i = 0; i < 5; i++)
            {
                cCardRet[i] = r.SByte();
            }
        }
    }
}
