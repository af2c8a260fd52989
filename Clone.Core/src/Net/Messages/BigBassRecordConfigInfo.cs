/*
 * Holds configuration for the Big Bass record: three big-win grades, an epic grade, nine fish
 * ratios and a 64-bit iBetJQ, serialised with no header in that order. ReadFields rebuilds both
 * arrays at their fixed sizes. The counts of 3 and 9 in the initialisers, the write loops and the
 * read loops must therefore agree.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BigBassRecordConfigInfo : NetMsg
    {
        public const string LuaClass = "BigBassRecordConfigInfo";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 65534;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public int[] iBigWinGrade = new int[3];   // int[GetMaxNum()]: 3
        public int iEpicWinGrade;
        public int[] iFishRatio = new int[9];   // int[GetMaxNum()]: 9
        public long iBetJQ;

        public BigBassRecordConfigInfo() { }

        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iBigWinGrade, 3, "BigBassRecordConfigInfo.iBigWinGrade");
            for (int _i0 = 0; _i0 < 3; _i0++)
            {
                w.Int32(iBigWinGrade[_i0]);
            }
            // iEpicWinGrade sits between the two arrays. With 3 grades plus this value ahead of
            // it, iFishRatio[0] is the fifth Int32 in the stream.
            w.Int32(iEpicWinGrade);
            WireInit.CheckLength(iFishRatio, 9, "BigBassRecordConfigInfo.iFishRatio");
            for (int _i0 = 0; _i0 < 9; _i0++)
            {
                w.Int32(iFishRatio[_i0]);
            }
            // iBetJQ is the only 64-bit value and comes last, so ReadFields must read it with
            // Int64 at the end.
            w.Int64(iBetJQ);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int _i0 = 0; _i0 < 3; _i0++)
            {
                iBigWinGrade[_i0] = r.Int32();
            }
            iEpicWinGrade = r.Int32();
            iFishRatio = new int[9];
            for (int _i0 = 0; _i0 < 9; _i0++)
            {
                iFishRatio[_i0] = r.Int32();
            }
            iBetJQ = r.Int64();
        }
    }
}
