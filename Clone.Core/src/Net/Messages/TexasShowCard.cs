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
    public sealed class TexasShowCard : WireStruct
    {
        public const string LuaClass = "TexasShowCard";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public sbyte cPos = default;
        public sbyte[] cCard = new sbyte[2];
        public sbyte cCardRetName = default;

        public TexasShowCard() { }

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            w.SByte(cCardRetName);
            WireInit.CheckLength(cCard, 2, "TexasShowCard.cCard");
            for (int i = 0; i < 2; i++)
            {
                w.SByte(cCard[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cCardRetName = r.SByte();
            cCard = new sbyte[2];
            for (int i = 0; i < 2; i++)
            {
                cCard[i] = r.SByte();
            }
        }
    }
}
