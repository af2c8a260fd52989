/*
 * Records one Billionaire game as a message with a header, fixed fields and a variable-length
 * trailer. WriteFields and ReadFields handle the fixed part, which ends with iBoxNum and
 * iDiamondCollect. ReadTrailer and WriteTrailer then move the box list and the diamond-collect
 * list through TrailerList, boxes first, using those two fields as the counts. The trailer must
 * therefore be read only after ReadFields has set both counts.
 */
using System.Collections.Generic;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BillionaireGameInfoRecordMsg : NetMsg
    {
        public const string LuaClass = "BillionaireGameInfoRecordMsg";
        public const string LuaModule = "BillionaireMsgs.lua";
        public const ushort MsgID = 65533;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int iFreeTotalRound;
        public int iFreeTimes;
        public int[] iResult = new int[25];   // int[GetMaxNum()]: 25
        public int[] iPosFlags = new int[25];   // int[GetMaxNum()]: 25
        public int iRoundNum;
        public long llFreeTotalWin;
        public long llSpinWin;
        /// <summary>
        /// Ten 64-bit match wins, sent in index order between llSpinWin and llScatterWin.
        /// </summary>
        public long[] llMatchWin = new long[10];   // long[GetMaxNum()]: 10
        public long llScatterWin;
        public int iRandomSeed;
        public int iRespinTimeLeft;
        public sbyte cIsRandomWild;
        public int iBillionairePos;
        public int iBillionaireSize;
        /// <summary>
        /// The count of box entries in the trailer. ReadTrailerPort passes it to TrailerList.Read
        /// for boxInfos.
        /// </summary>
        public int iBoxNum;
        /// <summary>
        /// The count of diamond-collect entries in the trailer, passed to TrailerList for
        /// diamondCollectInfos on both read and write.
        /// </summary>
        public int iDiamondCollect;
        /// <summary>
        /// Neither list appears in WriteFields or ReadFields. They travel only in the trailer, so
        /// an instance that has only run ReadFields still holds its initial empty lists.
        /// </summary>
        public List<BillionaireBoxInfoDef> boxInfos = new List<BillionaireBoxInfoDef>();
        public List<BillionaireDiamondCollectInfoDef> diamondCollectInfos = new List<BillionaireDiamondCollectInfoDef>();

        /// <summary>
        /// Passed with LuaClass to WireFormatException.NotPorted when a trailer port leaves its
        /// flag unset.
        /// </summary>
        public const string LuaCustomStream = "cafe_bundle_assets/lua/BillionaireMsgs.lua:193";

        public BillionaireGameInfoRecordMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65533;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGameType);
            w.Int32(iFreeTotalRound);
            w.Int32(iFreeTimes);
            WireInit.CheckLength(iResult, 25, "BillionaireGameInfoRecordMsg.iResult");
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                w.Int32(iResult[_i0]);
            }
            WireInit.CheckLength(iPosFlags, 25, "BillionaireGameInfoRecordMsg.iPosFlags");
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                w.Int32(iPosFlags[_i0]);
            }
            w.Int32(iRoundNum);
            w.Int64(llFreeTotalWin);
            w.Int64(llSpinWin);
            WireInit.CheckLength(llMatchWin, 10, "BillionaireGameInfoRecordMsg.llMatchWin");
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                w.Int64(llMatchWin[_i0]);
            }
            w.Int64(llScatterWin);
            w.Int32(iRandomSeed);
            w.Int32(iRespinTimeLeft);
            w.SByte(cIsRandomWild);
            w.Int32(iBillionairePos);
            w.Int32(iBillionaireSize);
            w.Int32(iBoxNum);
            w.Int32(iDiamondCollect);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTimes = r.Int32();
            iResult = new int[25];
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                iResult[_i0] = r.Int32();
            }
            iPosFlags = new int[25];
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                iPosFlags[_i0] = r.Int32();
            }
            iRoundNum = r.Int32();
            llFreeTotalWin = r.Int64();
            llSpinWin = r.Int64();
            llMatchWin = new long[10];
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                llMatchWin[_i0] = r.Int64();
            }
            llScatterWin = r.Int64();
            iRandomSeed = r.Int32();
            iRespinTimeLeft = r.Int32();
            cIsRandomWild = r.SByte();
            iBillionairePos = r.Int32();
            iBillionaireSize = r.Int32();
            // The two counts are the last fixed values. ReadTrailer depends on them, so they must
            // stay in ReadFields ahead of any trailer read.
            iBoxNum = r.Int32();
            iDiamondCollect = r.Int32();
        }

        /// <summary>
        /// Starts the flag at false, runs ReadTrailerPort, and throws NotPorted if the flag is
        /// still false afterwards.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        {
            bool ported = false; ReadTrailerPort(r, ref ported);
            if (!ported) throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }
        /// <summary>
        /// Mirrors ReadTrailer on the write side, with the same flag and exception.
        /// </summary>
        protected internal override void WriteTrailer(WireWriter w)
        {
            bool ported = false; WriteTrailerPort(w, ref ported);
            if (!ported) throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        /// <summary>
        /// Reads the box list with iBoxNum as its count, then the collect list with
        /// iDiamondCollect. Both fields are replaced by the results.
        /// </summary>
        void ReadTrailerPort(WireReader r, ref bool ported)
        {
            boxInfos = TrailerList.Read<BillionaireBoxInfoDef>(r, iBoxNum);
            diamondCollectInfos = TrailerList.Read<BillionaireDiamondCollectInfoDef>(r, iDiamondCollect);
            ported = true;
        }

        /// <summary>
        /// Writes boxes before collect entries to match ReadTrailerPort. Each list is passed with
        /// its count field and LuaClass.
        /// </summary>
        void WriteTrailerPort(WireWriter w, ref bool ported)
        {
            TrailerList.Write(w, boxInfos, iBoxNum, LuaClass);
            TrailerList.Write(w, diamondCollectInfos, iDiamondCollect, LuaClass);
            ported = true;
        }
    }
}
