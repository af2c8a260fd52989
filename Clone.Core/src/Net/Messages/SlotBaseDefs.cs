/*
 * Holds the shared slot-base wire types. These are SlotBaseInfoBase (a headerless struct nested
 * inside Seth2BaseInfoNoticeDef), a small award struct, and several header-bearing messages for
 * game start, client state and periodic tasks. Each type writes and reads its fields in one fixed
 * order in WriteFields and ReadFields. Every message type puts msgHeadInfo first and presets its
 * version and id in the constructor. PeriodTaskActivityCompleteNoticeDef also overrides the
 * trailer hooks, sending its award list after the ordinary fields with a count taken from
 * iAwardNum.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    // ===================================================================
    // ================= SlotBaseMsg.lua : structures ====================
    // ===================================================================

    /// <summary>SlotBase value type (in SlotBaseInfoBase). 1:1 with lua-ext SlotBaseInfoBase.</summary>
    public sealed class SlotBaseInfoBase : WireStruct
    {
        /// <summary>
        /// This struct has no header or wire id. In this document it is embedded in
        /// Seth2BaseInfoNoticeDef right after that message's header.
        /// </summary>
        public const string LuaClass = "SlotBaseInfoBase";
        public const string LuaModule = "SlotBaseMsg.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        public int[] iBigWinGrade = new int[3];
        public int iGameType;
        /// <summary>
        /// 64-bit here, while NewSlotGameStartReqDef sends its own iUnitBet as a 32-bit Int32.
        /// </summary>
        public long iUnitBet;
        public int iBetNum;
        public int iLineNum;
        public int iFreeTotalRound;
        public long iFreeTotalWin;
        public int iFreeTimes;
        public int[] iAutoSpinTimes = new int[5];
        /// <summary>
        /// iBetPerReel holds 60 Int32 values and iBetScopes 60 Int64 values. Both sizes are fixed
        /// by the loops in WriteFields and ReadFields.
        /// </summary>
        public int[] iBetPerReel = new int[60];
        public long[] iBetScopes = new long[60];
        public int iMaxBetIndex;
        public int iMinBetIndex;

        public SlotBaseInfoBase() { }

        /// <summary>
        /// Writes the 3 grades first, then the scalars, then the 5-, 60- and 60-element arrays,
        /// then the two bet indexes. That makes 3+5+60+60 = 128 array elements in all.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The length is checked against 3 before the fixed 3-iteration loop. The same pattern
            // guards each array below, with its own size and a label naming the field.
            WireInit.CheckLength(iBigWinGrade, 3, "SlotBaseInfoBase.iBigWinGrade");
            for (int i = 0; i < 3; i++) w.Int32(iBigWinGrade[i]);
            w.Int32(iGameType);
            w.Int64(iUnitBet);
            w.Int32(iBetNum);
            w.Int32(iLineNum);
            w.Int32(iFreeTotalRound);
            // iFreeTotalWin is 64-bit and sits between the Int32 iFreeTotalRound and iFreeTimes,
            // so this width order must match ReadFields exactly.
            w.Int64(iFreeTotalWin);
            w.Int32(iFreeTimes);
            WireInit.CheckLength(iAutoSpinTimes, 5, "SlotBaseInfoBase.iAutoSpinTimes");
            for (int i = 0; i < 5; i++) w.Int32(iAutoSpinTimes[i]);
            WireInit.CheckLength(iBetPerReel, 60, "SlotBaseInfoBase.iBetPerReel");
            for (int i = 0; i < 60; i++) w.Int32(iBetPerReel[i]);
            WireInit.CheckLength(iBetScopes, 60, "SlotBaseInfoBase.iBetScopes");
            for (int i = 0; i < 60; i++) w.Int64(iBetScopes[i]);
            // The two bet indexes close the struct. In Seth2BaseInfoNoticeDef, iResult follows
            // directly after them.
            w.Int32(iMaxBetIndex);
            w.Int32(iMinBetIndex);
        }

        /// <summary>
        /// Allocates each array anew at its fixed size, so the arrays created by the field
        /// initialisers are replaced on every read.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) iBigWinGrade[i] = r.Int32();
            iGameType = r.Int32();
            iUnitBet = r.Int64();
            iBetNum = r.Int32();
            iLineNum = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTotalWin = r.Int64();
            iFreeTimes = r.Int32();
            iAutoSpinTimes = new int[5];
            for (int i = 0; i < 5; i++) iAutoSpinTimes[i] = r.Int32();
            iBetPerReel = new int[60];
            for (int i = 0; i < 60; i++) iBetPerReel[i] = r.Int32();
            iBetScopes = new long[60];
            for (int i = 0; i < 60; i++) iBetScopes[i] = r.Int64();
            iMaxBetIndex = r.Int32();
            iMinBetIndex = r.Int32();
        }
    }

    /// <summary>NewSlotGameStartReqDef; wire=40977, inProto. Client->server start-game request carrying game type / unit bet / bet limit.</summary>
    public sealed class NewSlotGameStartReqDef : NetMsg
    {
        public const string LuaClass = "NewSlotGameStartReqDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 40977; // 0xA011
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int iUnitBet;
        public long llBetJQ;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public NewSlotGameStartReqDef()
        {
            // Preset so a request built with new already carries version 3 and id 40977 in its
            // header before the caller fills in the body.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// Writes the header first, then iGameType, the 32-bit iUnitBet and the 64-bit llBetJQ.
        /// ReadFields uses the same order and widths.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iGameType);
            w.Int32(iUnitBet);
            w.Int64(llBetJQ);
        }

        /// <summary>
        /// Reads into a new header instance, replacing the one the constructor prepared, then reads
        /// the three body fields in write order.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iUnitBet = r.Int32();
            llBetJQ = r.Int64();
        }
    }

    /// <summary>ClientStateReqDef; wire=41216, inProto. Client state report (speed multiple / auto-spin flag).</summary>
    public sealed class ClientStateReqDef : NetMsg
    {
        public const string LuaClass = "ClientStateReqDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 41216; // 0xA100
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iTimeScale;     // speed multiple
        public int iIsAutoSpin;    // 0 = manual, 1 = automatic

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public ClientStateReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// Two Int32 values follow the header, iTimeScale then iIsAutoSpin, and ReadFields must
        /// read them in that order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iTimeScale);
            w.Int32(iIsAutoSpin);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iTimeScale = r.Int32();
            iIsAutoSpin = r.Int32();
        }
    }

    /// <summary>InviteActivityNeedReportNoticeDef; wire=4612, outProto. Header-only notice.</summary>
    public sealed class InviteActivityNeedReportNoticeDef : NetMsg
    {
        public const string LuaClass = "InviteActivityNeedReportNoticeDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 4612; // 0x1204
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public InviteActivityNeedReportNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// The body is empty, so the header is the whole payload; the constructor sets its iMsgType
        /// to 4612.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>PeriodTaskGetNoticeDef; wire=4608, outProto. Notice of obtaining a periodic task.</summary>
    public sealed class PeriodTaskGetNoticeDef : NetMsg
    {
        public const string LuaClass = "PeriodTaskGetNoticeDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 4608; // 0x1200
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iTaskType;
        public long llProgress;
        public long llTarget;
        public int iStartTimestamp;
        public int iEndTimestamp;
        public int iRewardPropId;
        public long llRewardPropNum;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public PeriodTaskGetNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// iTaskType leads here, ahead of llProgress, whereas PeriodTaskActivityProgressNoticeDef
        /// sends llProgress before iTaskType. Copying the field order from one to the other would
        /// misalign them.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iTaskType);
            w.Int64(llProgress);
            w.Int64(llTarget);
            w.Int32(iStartTimestamp);
            w.Int32(iEndTimestamp);
            w.Int32(iRewardPropId);
            w.Int64(llRewardPropNum);
        }

        /// <summary>
        /// Mirrors WriteFields field for field: four Int32 and three Int64 values after the header.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iTaskType = r.Int32();
            llProgress = r.Int64();
            llTarget = r.Int64();
            iStartTimestamp = r.Int32();
            iEndTimestamp = r.Int32();
            iRewardPropId = r.Int32();
            llRewardPropNum = r.Int64();
        }
    }

    /// <summary>PeriodTaskOverNoticeDef; wire=4609, outProto. Notice of a periodic task ending.</summary>
    public sealed class PeriodTaskOverNoticeDef : NetMsg
    {
        public const string LuaClass = "PeriodTaskOverNoticeDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 4609; // 0x1201
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iTaskType;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public PeriodTaskOverNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// Header plus one Int32 task type, read back in the same order by ReadFields.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iTaskType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iTaskType = r.Int32();
        }
    }

    /// <summary>PeriodTaskActivityProgressNoticeDef; wire=4611, outProto. Periodic-task progress report.</summary>
    public sealed class PeriodTaskActivityProgressNoticeDef : NetMsg
    {
        public const string LuaClass = "PeriodTaskActivityProgressNoticeDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 4611; // 0x1203
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public long llProgress;
        public int iTaskType;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public PeriodTaskActivityProgressNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int64(llProgress);
            w.Int32(iTaskType);
        }

        /// <summary>
        /// Reads llProgress as Int64 before iTaskType, mirroring WriteFields; swapping them would
        /// mix up the two fields' values.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llProgress = r.Int64();
            iTaskType = r.Int32();
        }
    }

    /// <summary>PeriodTaskActivityCompleteAwardDef; struct. Element of the awardList list.</summary>
    public sealed class PeriodTaskActivityCompleteAwardDef : WireStruct
    {
        /// <summary>
        /// Headerless element type for awardList. Each element is one Int32 prop id followed by one
        /// Int64 count.
        /// </summary>
        public const string LuaClass = "PeriodTaskActivityCompleteAwardDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        public int iRewardPropId;
        public long llRewardPropNum;

        public PeriodTaskActivityCompleteAwardDef() { }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iRewardPropId);
            w.Int64(llRewardPropNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Read order matches WriteFields, so each element consumes exactly one Int32 and one
            // Int64.
            iRewardPropId = r.Int32();
            llRewardPropNum = r.Int64();
        }
    }

    /// <summary>PeriodTaskActivityCompleteNoticeDef; wire=4610, outProto. Notice of a periodic-task reward.</summary>
    public sealed class PeriodTaskActivityCompleteNoticeDef : NetMsg
    {
        public const string LuaClass = "PeriodTaskActivityCompleteNoticeDef";
        public const string LuaModule = "SlotBaseMsg.lua";
        public const ushort MsgID = 4610; // 0x1202
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iTaskType;
        /// <summary>
        /// Count of awards in the trailer. ReadTrailerPort uses it as the number of elements to
        /// read, and WriteTrailerPort passes it to TrailerList.Write instead of awardList.Count.
        /// </summary>
        public int iAwardNum;
        public List<PeriodTaskActivityCompleteAwardDef> awardList = new List<PeriodTaskActivityCompleteAwardDef>();

        public override MsgHeadDef WireHeader => msgHeadInfo;

        // Extended stream: lua/SlotBaseMsg.lua:130
        public const string LuaCustomStream = "lua/SlotBaseMsg.lua:130";

        public PeriodTaskActivityCompleteNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        /// <summary>
        /// Writes only the header and the two Int32 fields. awardList is not written here but in
        /// WriteTrailer.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iTaskType);
            w.Int32(iAwardNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iTaskType = r.Int32();
            iAwardNum = r.Int32();
        }

        /// <summary>
        /// Depends on iAwardNum already being set by ReadFields, so it must run after ReadFields.
        /// If the port method leaves done false, it throws the exception built by
        /// WireFormatException.NotPorted from LuaClass and LuaCustomStream.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        {
            bool done = false;
            ReadTrailerPort(r, ref done); // extended parsing stream: lua/SlotBaseMsg.lua:130
            if (!done) throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        /// <summary>
        /// Uses the same done-flag pattern as ReadTrailer for the outgoing side. The awards follow
        /// the header and the two Int32 fields written by WriteFields.
        /// </summary>
        protected internal override void WriteTrailer(WireWriter w)
        {
            bool done = false;
            WriteTrailerPort(w, ref done); // extended serialization stream: lua/SlotBaseMsg.lua:130
            if (!done) throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        // ---- extended stream port target: tagged list PeriodTaskActivityCompleteAwardDef x iAwardNum ----
        private void ReadTrailerPort(WireReader r, ref bool done)
        {
            // Replaces awardList with whatever TrailerList.Read returns for a count of iAwardNum,
            // so any list set before the read is dropped.
            awardList = TrailerList.Read<PeriodTaskActivityCompleteAwardDef>(r, iAwardNum);
            // Setting done tells the caller the trailer was handled, which skips the NotPorted
            // throw.
            done = true;
        }

        private void WriteTrailerPort(WireWriter w, ref bool done)
        {
            // The count argument is iAwardNum, not awardList.Count. For example, a list of 3
            // awards with iAwardNum left at 0 passes 0 as the count.
            TrailerList.Write(w, awardList, iAwardNum, LuaClass);
            done = true;
        }
    }
}
