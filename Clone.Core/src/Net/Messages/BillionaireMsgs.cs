/*
 * Defines Billionaire-game wire messages and one nested struct, each serialized by WriteFields and
 * parsed by ReadFields in the same fixed field order. WireName, WireModule and WireMsgId identify
 * each message, and a header-carrying message also exposes its MsgHeadDef through WireHeader and
 * writes it first. Fixed-size arrays are length-checked before writing and freshly allocated
 * before reading, so every field sits at a constant position. BillionaireInfoNoticeDef also has a
 * variable trailer of two lists. Their element counts, iBoxNum and iDiamondCollect, are the last
 * fixed fields, and the trailer methods read and write the lists using those counts.
 */
#pragma warning disable 1591

namespace Clone.Core.Net.Messages
{
    using System;
    using System.Collections.Generic;
    using Clone.Core.Net.Wire;

    /// <summary>
    /// Billionaire game's full post-spin notice.
    /// </summary>
    public sealed class BillionaireInfoNoticeDef : NetMsg
    {
        /// <summary>
        /// Returned by WireName, passed to WireFormatException.NotPorted when the trailer is not
        /// handled, and passed to TrailerList.Write as a label.
        /// </summary>
        public const string LuaClass = "BillionaireInfoNoticeDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        /// <summary>
        /// WireMsgId and the constructor each use their own literal 40978 rather than this
        /// constant, so changing the id means editing all three places.
        /// </summary>
        public const ushort MsgID = 40978;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 40978;
            }
        }

        /// <summary>
        /// Returns the field itself, so after ReadFields replaces msgHeadInfo this reports the
        /// header that was just parsed, not the one the constructor prepared.
        /// </summary>
        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        /// <summary>
        /// The constructor presets cVersion 3 and iMsgType 40978 on this instance; ReadFields
        /// discards it and stores a newly parsed header.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public Int32 iGameType;
        public Int32 iFreeTotalRound;
        public Int32 iFreeTimes;
        /// <summary>
        /// Both board arrays hold 25 Int32 entries, written iResult first and then iPosFlags, each
        /// in index order 0 to 24.
        /// </summary>
        public Int32[] iResult = new Int32[25];
        public Int32[] iPosFlags = new Int32[25];
        public Int32 iRoundNum;
        public Int64 llFreeTotalWin;
        public Int64 llSpinWin;
        /// <summary>
        /// Ten Int64 entries, written between llSpinWin and llScatterWin.
        /// </summary>
        public Int64[] llMatchWin = new Int64[10];
        public Int64 llScatterWin;
        public Int32 iRandomSeed;
        public Int32 iRespinTimeLeft;
        public SByte cIsRandomWild;
        public Int32 iBillionairePos;
        /// <summary>
        /// iBoxNum and iDiamondCollect are the element counts for boxInfos and diamondCollectInfos.
        /// They are passed with the lists to TrailerList, so they have to be set alongside the
        /// lists before writing.
        /// </summary>
        public Int32 iBillionaireSize;
        public Int32 iBoxNum;
        public Int32 iDiamondCollect;
        /// <summary>after count iBoxNum: List&lt;BillionaireBoxInfoDef&gt;</summary>
        public List<BillionaireBoxInfoDef> boxInfos = new List<BillionaireBoxInfoDef>();
        /// <summary>after count iDiamondCollect: List&lt;BillionaireDiamondCollectInfoDef&gt;</summary>
        public List<BillionaireDiamondCollectInfoDef> diamondCollectInfos = new List<BillionaireDiamondCollectInfoDef>();
        /// <summary>
        /// Passed as the second argument to WireFormatException.NotPorted by both trailer methods.
        /// </summary>
        public const string LuaCustomStream = "cafe_bundle_assets/lua/BillionaireMsgs.lua:91";

        /// <summary>
        /// Prepares the outgoing header so a freshly built notice carries version 3 and its own
        /// message type without further setup.
        /// </summary>
        public BillionaireInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// Writes the header struct, the fixed scalars and the three fixed arrays in exactly the
        /// order ReadFields consumes them. iBoxNum and iDiamondCollect come last, so the two counts
        /// sit immediately before the trailer lists that WriteTrailer emits.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGameType);
            w.Int32(iFreeTotalRound);
            w.Int32(iFreeTimes);
            // Validates iResult against length 25 before the loop indexes entries 0 through 24.
            // The same check-then-loop pattern guards iPosFlags and llMatchWin below.
            WireInit.CheckLength(this.iResult, 25, "BillionaireInfoNoticeDef.iResult");
            for (int i = 0; i < 25; i++)
            {
                w.Int32(iResult[i]);
            }

            WireInit.CheckLength(this.iPosFlags, 25, "BillionaireInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 25; i++)
            {
                w.Int32(iPosFlags[i]);
            }

            w.Int32(iRoundNum);
            w.Int64(llFreeTotalWin);
            w.Int64(llSpinWin);
            WireInit.CheckLength(this.llMatchWin, 10, "BillionaireInfoNoticeDef.llMatchWin");
            for (int i = 0; i < 10; i++)
            {
                w.Int64(llMatchWin[i]);
            }

            w.Int64(llScatterWin);
            w.Int32(iRandomSeed);
            w.Int32(iRespinTimeLeft);
            // The single SByte field sits between two Int32 fields, so its width shifts the
            // position of everything after it.
            w.SByte(cIsRandomWild);
            w.Int32(iBillionairePos);
            w.Int32(iBillionaireSize);
            w.Int32(iBoxNum);
            w.Int32(iDiamondCollect);
        }

        /// <summary>
        /// Parses fields in the same order WriteFields emits them and allocates new arrays instead
        /// of reusing the existing ones. This leaves iBoxNum and iDiamondCollect set for
        /// ReadTrailerPort to use as list lengths.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // A fresh MsgHeadDef is handed to r.Struct, and the returned value replaces the header
            // prepared by the constructor.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTimes = r.Int32();
            iResult = new Int32[25];
            for (int i = 0; i < 25; i++)
            {
                iResult[i] = r.Int32();
            }

            iPosFlags = new Int32[25];
            for (int i = 0; i < 25; i++)
            {
                iPosFlags[i] = r.Int32();
            }

            iRoundNum = r.Int32();
            llFreeTotalWin = r.Int64();
            llSpinWin = r.Int64();
            llMatchWin = new Int64[10];
            for (int i = 0; i < 10; i++)
            {
                llMatchWin[i] = r.Int64();
            }

            llScatterWin = r.Int64();
            iRandomSeed = r.Int32();
            iRespinTimeLeft = r.Int32();
            cIsRandomWild = r.SByte();
            iBillionairePos = r.Int32();
            iBillionaireSize = r.Int32();
            iBoxNum = r.Int32();
            iDiamondCollect = r.Int32();
        }

        /// <summary>
        /// done starts false and is set true only by ReadTrailerPort. If the flag is still false
        /// afterwards, the method throws NotPorted instead of returning with the lists left unread.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        {
            bool done = false;
            this.ReadTrailerPort(r, ref done);
            if (!done)
            {
                throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
            }
        }

        /// <summary>
        /// Mirrors ReadTrailer: it throws NotPorted unless WriteTrailerPort reports that it emitted
        /// both lists.
        /// </summary>
        protected internal override void WriteTrailer(WireWriter w)
        {
            bool done = false;
            this.WriteTrailerPort(w, ref done);
            if (!done)
            {
                throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
            }
        }

        /// <summary>
        /// Reads iBoxNum box entries and then iDiamondCollect diamond entries, replacing both
        /// lists. For example, with iBoxNum 3 and iDiamondCollect 2, five list elements follow the
        /// fixed fields, boxes first.
        /// </summary>
        private void ReadTrailerPort(WireReader r, ref bool done)
        {
            boxInfos = TrailerList.Read<BillionaireBoxInfoDef>(r, iBoxNum);
            diamondCollectInfos = TrailerList.Read<BillionaireDiamondCollectInfoDef>(r, iDiamondCollect);
            done = true;
        }

        /// <summary>
        /// Writes boxes before diamonds, matching the order ReadTrailerPort reads them, and gives
        /// each list its count field together with LuaClass.
        /// </summary>
        private void WriteTrailerPort(WireWriter w, ref bool done)
        {
            TrailerList.Write<BillionaireBoxInfoDef>(w, boxInfos, iBoxNum, LuaClass);
            TrailerList.Write<BillionaireDiamondCollectInfoDef>(w, diamondCollectInfos, iDiamondCollect, LuaClass);
            done = true;
        }
    }

    /// <summary>
    /// Domain: BillionaireRecordConfigInfoDef -> Billionaire record init.
    /// </summary>
    public sealed class BillionaireRecordConfigInfoDef : NetMsg
    {
        public const string LuaClass = "BillionaireRecordConfigInfoDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        /// <summary>
        /// This message has no MsgHeadDef field and no WireHeader override, so its payload starts
        /// directly with iBigWinGrade.
        /// </summary>
        public const ushort MsgID = 65534;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 65534;
            }
        }

        public Int32[] iBigWinGrade = new Int32[3];
        public Int32 iEpicWinGrade;
        public Int64 iBetJQ;
        public Int32[] iDiamondConfig = new Int32[3];
        public Int32 iRandomSeed;
        /// <summary>
        /// Empty because there is no header to preset.
        /// </summary>
        public BillionaireRecordConfigInfoDef()
        {
        }

        /// <summary>
        /// Layout is three Int32 grades, iEpicWinGrade, the Int64 iBetJQ, three Int32
        /// iDiamondConfig values and iRandomSeed. ReadFields must keep this exact sequence.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(this.iBigWinGrade, 3, "BillionaireRecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++)
            {
                w.Int32(iBigWinGrade[i]);
            }

            w.Int32(iEpicWinGrade);
            w.Int64(iBetJQ);
            WireInit.CheckLength(this.iDiamondConfig, 3, "BillionaireRecordConfigInfoDef.iDiamondConfig");
            for (int i = 0; i < 3; i++)
            {
                w.Int32(iDiamondConfig[i]);
            }

            w.Int32(iRandomSeed);
        }

        /// <summary>
        /// Reallocates both three-entry arrays before filling them, so arrays of other lengths
        /// assigned earlier are replaced.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new Int32[3];
            for (int i = 0; i < 3; i++)
            {
                iBigWinGrade[i] = r.Int32();
            }

            iEpicWinGrade = r.Int32();
            iBetJQ = r.Int64();
            iDiamondConfig = new Int32[3];
            for (int i = 0; i < 3; i++)
            {
                iDiamondConfig[i] = r.Int32();
            }

            iRandomSeed = r.Int32();
        }
    }

    /// <summary>
    /// Slot base game info. The Lua mapping calls this 'SlotBaseInfoBaseCafe'
    /// and it is defined in BillionaireMsgs.lua.
    /// </summary>
    public sealed class SlotBaseInfoBaseCafe : WireStruct
    {
        /// <summary>
        /// As a WireStruct this has a name and module but no message id or header; it is serialized
        /// only as part of an enclosing message.
        /// </summary>
        public const string LuaClass = "SlotBaseInfoBaseCafe";
        public const string LuaModule = "BillionaireMsgs.lua";
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public Int32[] iBigWinGrade = new Int32[3];
        public Int32 iGameType;
        public Int64 iUnitBet;
        public Int32 iBetNum;
        public Int32 iLineNum;
        public Int32 iFreeTotalRound;
        public Int64 iFreeTotalWin;
        public Int32 iFreeTimes;
        public Int32[] iAutoSpinTimes = new Int32[5];
        /// <summary>
        /// Sixty Int64 entries, the longest array here, written after the five iAutoSpinTimes
        /// entries.
        /// </summary>
        public Int64[] iBetScopes = new Int64[60];
        public Int32 iMaxBetIndex;
        public Int32 iMinBetIndex;
        public SlotBaseInfoBaseCafe()
        {
        }

        /// <summary>
        /// Layout is three Int32 grades, iGameType, the Int64 iUnitBet, iBetNum, iLineNum,
        /// iFreeTotalRound, the Int64 iFreeTotalWin, iFreeTimes, five auto-spin counts, sixty Int64
        /// bet scopes, then the max and min bet indices.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(this.iBigWinGrade, 3, "SlotBaseInfoBaseCafe.iBigWinGrade");
            for (int i = 0; i < 3; i++)
            {
                w.Int32(iBigWinGrade[i]);
            }

            w.Int32(iGameType);
            w.Int64(iUnitBet);
            w.Int32(iBetNum);
            w.Int32(iLineNum);
            w.Int32(iFreeTotalRound);
            w.Int64(iFreeTotalWin);
            w.Int32(iFreeTimes);
            WireInit.CheckLength(this.iAutoSpinTimes, 5, "SlotBaseInfoBaseCafe.iAutoSpinTimes");
            for (int i = 0; i < 5; i++)
            {
                w.Int32(iAutoSpinTimes[i]);
            }

            WireInit.CheckLength(this.iBetScopes, 60, "SlotBaseInfoBaseCafe.iBetScopes");
            for (int i = 0; i < 60; i++)
            {
                w.Int64(iBetScopes[i]);
            }

            w.Int32(iMaxBetIndex);
            w.Int32(iMinBetIndex);
        }

        /// <summary>
        /// Reads in the WriteFields order and reallocates all three arrays at their fixed sizes of
        /// 3, 5 and 60.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new Int32[3];
            for (int i = 0; i < 3; i++)
            {
                iBigWinGrade[i] = r.Int32();
            }

            iGameType = r.Int32();
            iUnitBet = r.Int64();
            iBetNum = r.Int32();
            iLineNum = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTotalWin = r.Int64();
            iFreeTimes = r.Int32();
            iAutoSpinTimes = new Int32[5];
            for (int i = 0; i < 5; i++)
            {
                iAutoSpinTimes[i] = r.Int32();
            }

            iBetScopes = new Int64[60];
            for (int i = 0; i < 60; i++)
            {
                iBetScopes[i] = r.Int64();
            }

            iMaxBetIndex = r.Int32();
            iMinBetIndex = r.Int32();
        }
    }

    /// <summary>
    /// Domain: SyncPlayerDataRes -> SyncPlayerDataSuc. cResult is written
    /// first as an SByte.
    /// </summary>
    public sealed class SyncPlayerDataResDef : NetMsg
    {
        public const string LuaClass = "SyncPlayerDataResDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        public const ushort MsgID = 4213;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 4213;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public SByte cResult;
        public Int64 llSyncType;

        /// <summary>
        /// Presets header version 3 and message type 4213 for outgoing use.
        /// </summary>
        public SyncPlayerDataResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4213;
        }

        /// <summary>
        /// After the header come the one-byte cResult and then the Int64 llSyncType; ReadFields
        /// uses the same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cResult);
            w.Int64(llSyncType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cResult = r.SByte();
            llSyncType = r.Int64();
        }
    }

    /// <summary>
    /// Domain: UpdateUserCommonTask -> OnMissionGoing. Backend pushes the
    /// current task's progress.
    /// </summary>
    public sealed class UserCommonTaskUpdateMsgDef : NetMsg
    {
        public const string LuaClass = "UserCommonTaskUpdateMsgDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        public const ushort MsgID = 4166;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 4166;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public UInt16 usBigTaskType;
        public UInt16 usSmallTaskType;
        public UInt16 usTaskId;
        public Int64 llCurProgress;

        /// <summary>
        /// Presets header version 3 and message type 4166.
        /// </summary>
        public UserCommonTaskUpdateMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4166;
        }

        /// <summary>
        /// Writes three UInt16 fields and then the Int64 progress value, in the order ReadFields
        /// reads them back.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(usBigTaskType);
            w.UInt16(usSmallTaskType);
            w.UInt16(usTaskId);
            w.Int64(llCurProgress);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            usBigTaskType = r.UInt16();
            usSmallTaskType = r.UInt16();
            usTaskId = r.UInt16();
            llCurProgress = r.Int64();
        }
    }
}
#pragma warning restore 1591
