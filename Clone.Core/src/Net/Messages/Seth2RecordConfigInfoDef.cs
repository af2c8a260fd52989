/*
 * Carries three big-win grades, an epic-win grade and a 64-bit iBetJQ with no message header.
 * WriteFields and ReadFields start directly at iBigWinGrade and handle the fields in the same
 * order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>Seth2RecordConfigInfoDef outProto (wire 65534). 1:1 Lua module "Seth2Msgs.lua".</summary>
    public sealed class Seth2RecordConfigInfoDef : NetMsg
    {
        public const string LuaClass = "Seth2RecordConfigInfoDef";
        public const string LuaModule = "Seth2Msgs.lua";
        public const ushort MsgID = 65534; // 0xFFFE
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public int[] iBigWinGrade = new int[3];
        public int iEpicWinGrade;
        public long iBetJQ;

        /// <summary>
        /// Unlike the header-bearing messages, the constructor presets nothing, because this type
        /// has no msgHeadInfo and no WireHeader override.
        /// </summary>
        public Seth2RecordConfigInfoDef() { }

        protected internal override void WriteFields(WireWriter w)
        {
            // Exactly 3 grades are sent, and ReadFields always rebuilds a new 3-element array.
            WireInit.CheckLength(iBigWinGrade, 3, "Seth2RecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++) w.Int32(iBigWinGrade[i]);
            w.Int32(iEpicWinGrade);
            w.Int64(iBetJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) iBigWinGrade[i] = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetJQ = r.Int64();
        }
    }
}
