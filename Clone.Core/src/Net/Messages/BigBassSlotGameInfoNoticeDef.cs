/*
 * Carries notice 40978: a header followed by the spin layout also used by
 * BigBassGameInfoRecordMsgDef, namely two 15-entry signed-byte arrays, seven Int32 values and two
 * Int64 wins. WriteFields and ReadFields walk the fields in one fixed order with the header first.
 * Each array is sent as exactly 15 entries and rebuilt as a new array on read.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BigBassSlotGameInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "BigBassSlotGameInfoNoticeDef";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 40978;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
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

        public BigBassSlotGameInfoNoticeDef()
        {
            // Sets header defaults for outgoing use. A read replaces the whole msgHeadInfo object,
            // not just these two values.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // The header must come first because ReadFields reads it before iResult. Moving it
            // would shift every value that follows.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iResult, 15, "BigBassSlotGameInfoNoticeDef.iResult");
            for (int _i0 = 0; _i0 < 15; _i0++)
            {
                w.SByte(iResult[_i0]);
            }
            WireInit.CheckLength(iPosFlags, 15, "BigBassSlotGameInfoNoticeDef.iPosFlags");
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
            // The two wins are 64-bit and close the message, so ReadFields reads them with Int64
            // in the same order.
            w.Int64(iFreeTotalWin);
            w.Int64(llAllWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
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
