/*
 * Describes one recorded Big Bass game and copies it to and from the wire: two 15-entry
 * signed-byte arrays followed by seven Int32 and two Int64 values. It declares no msgHeadInfo and
 * does not override WireHeader. WriteFields begins directly with iResult, and ReadFields treats
 * the first value it reads as iResult[0]. After the header, its field sequence is the same as
 * BigBassSlotGameInfoNoticeDef's, but the two are separate code and each must be edited on its
 * own.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BigBassGameInfoRecordMsgDef : NetMsg
    {
        public const string LuaClass = "BigBassGameInfoRecordMsgDef";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 65535;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        /// <summary>
        /// Each entry is a signed byte, so values range from -128 to 127. All 15 slots are sent in
        /// index order.
        /// </summary>
        public sbyte[] iResult = new sbyte[15];   // sbyte[GetMaxNum()]: 15
        public sbyte[] iPosFlags = new sbyte[15];   // sbyte[GetMaxNum()]: 15
        public int iGameType;
        public int iLineNum;
        public int iTableFlag;
        public int iFishManRatio;
        public int iFreeGameTimes;
        public int iFreeTotalRound;
        public int iFishManCounts;
        public long iFreeTotalWin;
        public long llAllWin;

        public BigBassGameInfoRecordMsgDef() { }

        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iResult, 15, "BigBassGameInfoRecordMsgDef.iResult");
            for (int _i0 = 0; _i0 < 15; _i0++)
            {
                w.SByte(iResult[_i0]);
            }
            WireInit.CheckLength(iPosFlags, 15, "BigBassGameInfoRecordMsgDef.iPosFlags");
            for (int _i0 = 0; _i0 < 15; _i0++)
            {
                w.SByte(iPosFlags[_i0]);
            }
            w.Int32(iGameType);
            w.Int32(iLineNum);
            w.Int32(iTableFlag);
            w.Int32(iFishManRatio);
            w.Int32(iFreeGameTimes);
            w.Int32(iFreeTotalRound);
            w.Int32(iFishManCounts);
            w.Int64(iFreeTotalWin);
            w.Int64(llAllWin);
        }
        /// <summary>
        /// Replaces both arrays with new 15-element arrays before filling them, then reads the
        /// scalars in the order WriteFields wrote them.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iResult = new sbyte[15];
            for (int _i0 = 0; _i0 < 15; _i0++)
            {
                iResult[_i0] = r.SByte();
            }
            iPosFlags = new sbyte[15];
            for (int _i0 = 0; _i0 < 15; _i0++)
            {
                iPosFlags[_i0] = r.SByte();
            }
            iGameType = r.Int32();
            iLineNum = r.Int32();
            iTableFlag = r.Int32();
            iFishManRatio = r.Int32();
            iFreeGameTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iFishManCounts = r.Int32();
            iFreeTotalWin = r.Int64();
            llAllWin = r.Int64();
        }
    }
}
