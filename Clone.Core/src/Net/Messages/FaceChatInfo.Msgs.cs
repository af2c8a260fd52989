/*
 * Describes one face-chat entry as a headerless WireStruct of seven fields, mixing unsigned 16-bit
 * values and signed bytes, serialised field by field in declaration order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class FaceChatInfoDef : WireStruct
    {
        public const string LuaClass = "FaceChatInfoDef";
        public const string LuaModule = "CommonMsgs.lua";

        public ushort iFaceChatID;
        public ushort iPropID;
        public ushort iPropNum;
        public sbyte iCostJQType;
        public sbyte cTemp;
        public ushort iPrice;
        public ushort usTemp;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        /// <summary>
        /// WriteFields and ReadFields list the fields in the same sequence; reordering one without
        /// the other shifts every later value.
        /// </summary>
        protected internal override void WriteFields(WireWriter w) { w.UInt16(iFaceChatID); w.UInt16(iPropID); w.UInt16(iPropNum); w.SByte(iCostJQType); w.SByte(cTemp); w.UInt16(iPrice); w.UInt16(usTemp); }
        protected internal override void ReadFields(WireReader r) { iFaceChatID = r.UInt16(); iPropID = r.UInt16(); iPropNum = r.UInt16(); iCostJQType = r.SByte(); cTemp = r.SByte(); iPrice = r.UInt16(); usTemp = r.UInt16(); }
    }
}
