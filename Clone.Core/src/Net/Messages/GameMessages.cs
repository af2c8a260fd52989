/*
 * Defines fixed-layout network messages and header-less records, grouped by the Lua module named
 * in each LuaModule, that write themselves field by field through a WireWriter and rebuild
 * themselves from a WireReader in the same order. Messages derive from NetMsg, write a MsgHeadDef
 * header first, and report their class name, module name and message id through the Wire*
 * overrides. Records derive from WireStruct and have no header or id. Each array has a fixed
 * length: writing calls CheckLength and then emits exactly that many elements, and reading
 * allocates a new array of that size. WriteFields and ReadFields are matched by position only, so
 * a change to one must be mirrored in the other.
 */
namespace Clone.Core.Net.Messages
{
    using System;
    using Clone.Core.Net.Wire;

    /// <summary>
    /// Message with id 8198 whose body after the header is cSuccess, iFailedReason, iRoundID,
    /// iGoalScore and llWin, in that order. HammerClientCashOutResDef uses the same id and the same
    /// leading fields but has no iGoalScore, so the two bodies do not line up after iRoundID.
    /// </summary>
    public sealed class GoalClientCashOutResDef : NetMsg
    {
        /// <summary>
        /// LuaClass and LuaModule are the values reported by WireName and WireModule; GoalMsgs.lua
        /// is shared as the module by every Goal type in this file.
        /// </summary>
        public const string LuaClass = "GoalClientCashOutResDef";
        public const string LuaModule = "GoalMsgs.lua";
        /// <summary>
        /// The constructor also stores this value into the header's iMsgType. WireMsgId reports the
        /// constant while the header carries the constructor's copy, so both places must change
        /// together.
        /// </summary>
        public const ushort MsgID = 8198;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        /// <summary>
        /// WireHeader returns the live msgHeadInfo field, so after ReadFields it reflects the
        /// header read from the wire, not the one the constructor built.
        /// </summary>
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// A signed byte written with SByte, whereas the Hammer stone fields use unsigned Byte; the
        /// field type and the writer or reader call must keep the same signedness.
        /// </summary>
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iGoalScore;
        public long llWin;
        public GoalClientCashOutResDef()
        {
            // A new instance gets header version 3 and its own id, and these are the values sent
            // unless a caller changes msgHeadInfo before writing.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            // The header comes first as a nested struct labelled MsgHeadDef, which matches the
            // r.Struct call that opens ReadFields.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int64(llWin);
        }
        /// <summary>
        /// Reads in exactly the order WriteFields writes. Swapping two Int32 reads would still
        /// consume the same number of values, but each would land in the wrong field.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // Reading into a new MsgHeadDef and assigning the result replaces the header object,
            // so the constructor's version and id are discarded in favour of the wire's.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            llWin = r.Int64();
        }
    }
    /// <summary>
    /// Request with id 8195 that carries three Int32 values after the header: iRoundID,
    /// iShootingIndex and iPosIndex. Unlike the responses in this file, it has no cSuccess or
    /// iFailedReason.
    /// </summary>
    public sealed class GoalClientShootingReq : NetMsg
    {
        public const string LuaClass = "GoalClientShootingReq";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8195;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;
        public int iShootingIndex;
        public int iPosIndex;
        public GoalClientShootingReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8195;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
            w.Int32(iShootingIndex);
            w.Int32(iPosIndex);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoundID = r.Int32();
            iShootingIndex = r.Int32();
            iPosIndex = r.Int32();
        }
    }
    /// <summary>
    /// Response with id 8196. It repeats iShootingIndex and iPosIndex from the request, but puts
    /// them after cSuccess and iFailedReason, and moves iRoundID behind iRatio, so its field order
    /// differs from GoalClientShootingReq.
    /// </summary>
    public sealed class GoalClientShootingRes : NetMsg
    {
        public const string LuaClass = "GoalClientShootingRes";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8196;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iShootingIndex;
        public int iPosIndex;
        public int iRatio;
        public int iRoundID;
        public int iDifficultyLevel;
        public long llCurWin;
        public GoalClientShootingRes()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8196;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // After the header the order is cSuccess, iFailedReason, iShootingIndex, iPosIndex,
            // iRatio, iRoundID, iDifficultyLevel and llCurWin. ReadFields follows the same
            // sequence.
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iShootingIndex);
            w.Int32(iPosIndex);
            w.Int32(iRatio);
            w.Int32(iRoundID);
            w.Int32(iDifficultyLevel);
            w.Int64(llCurWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iShootingIndex = r.Int32();
            iPosIndex = r.Int32();
            iRatio = r.Int32();
            iRoundID = r.Int32();
            iDifficultyLevel = r.Int32();
            llCurWin = r.Int64();
        }
    }
    /// <summary>
    /// Header-less record that holds 3 Int32 values in iBigWinGrade, then iEpicWinGrade, then 5
    /// Int32 values in iRewardMultiples, then the Int64 iBetJQ, for ten values in all.
    /// </summary>
    public sealed class GoalRecordConfigInfoDef : WireStruct
    {
        public const string LuaClass = "GoalRecordConfigInfoDef";
        public const string LuaModule = "GoalMsgs.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        /// <summary>
        /// The initializers give a new instance arrays of the required size, so a record written
        /// without filling them sends zeros in those slots.
        /// </summary>
        public int[] iBigWinGrade = new int[3]; // 3 strict
        public int iEpicWinGrade;
        public int[] iRewardMultiples = new int[5]; // 5 strict
        public long iBetJQ;
        public GoalRecordConfigInfoDef()
        {
        }
        protected internal override void WriteFields(WireWriter w)
        {
            // The loop indexes exactly 0 to 2 whatever the array's length, so the array must hold
            // at least 3 elements. CheckLength runs first with a label naming the field.
            WireInit.CheckLength(iBigWinGrade, 3, "GoalRecordConfigInfoDef.iBigWinGrade");
            for (int _i0 = 0; _i0 < 3; _i0++) w.Int32(iBigWinGrade[_i0]);
            w.Int32(iEpicWinGrade);
            WireInit.CheckLength(iRewardMultiples, 5, "GoalRecordConfigInfoDef.iRewardMultiples");
            for (int _i0 = 0; _i0 < 5; _i0++) w.Int32(iRewardMultiples[_i0]);
            w.Int64(iBetJQ);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Reading allocates a new array instead of filling the old one, so a reference to the
            // old array taken before ReadFields keeps its old contents.
            iBigWinGrade = new int[3];
            for (int _i0 = 0; _i0 < 3; _i0++) iBigWinGrade[_i0] = r.Int32();
            iEpicWinGrade = r.Int32();
            iRewardMultiples = new int[5];
            for (int _i0 = 0; _i0 < 5; _i0++) iRewardMultiples[_i0] = r.Int32();
            iBetJQ = r.Int64();
        }
    }
    /// <summary>
    /// Record whose wire order differs from its declaration order: iRoundID, iGoalScore,
    /// iDifficultyLevel, and then the 5 iShootPos values last.
    /// </summary>
    public sealed class GoalRecordMsgDef : WireStruct
    {
        public const string LuaClass = "GoalRecordMsgDef";
        public const string LuaModule = "GoalMsgs.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public int iRoundID;
        public int[] iShootPos = new int[5]; // 5 strict
        public int iGoalScore;
        public int iDifficultyLevel;
        public GoalRecordMsgDef()
        {
        }
        protected internal override void WriteFields(WireWriter w)
        {
            // The sequence here, not the order of the declarations above, fixes the layout on the
            // wire. ReadFields reads the three scalars before allocating iShootPos for the same
            // reason.
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int32(iDifficultyLevel);
            WireInit.CheckLength(iShootPos, 5, "GoalRecordMsgDef.iShootPos");
            for (int _i0 = 0; _i0 < 5; _i0++) w.Int32(iShootPos[_i0]);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            iDifficultyLevel = r.Int32();
            iShootPos = new int[5];
            for (int _i0 = 0; _i0 < 5; _i0++) iShootPos[_i0] = r.Int32();
        }
    }
    /// <summary>
    /// Notice with id 40980, the same id as HammerBaseInfoNoticeDef; the two have different
    /// WireModule values and unrelated bodies. After the header comes a nested SlotBaseInfoBase,
    /// then two 30-element Int32 arrays, then eight scalar fields.
    /// </summary>
    public sealed class HadesBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "HadesBaseInfoNoticeDef";
        public const string LuaModule = "HadesMsg.lua";
        public const ushort MsgID = 40980;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Created together with the notice so that one can be written without assigning baseInfo
        /// first; ReadFields replaces the object.
        /// </summary>
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        public int[] szResult = new int[30]; // 30 strict
        public int[] szPosItems = new int[30]; // 30 strict
        public int iRoundNum;
        public long lRoundWin;
        public int iRoundMultiple;
        public long lSpinWin;
        public int iSpinMultiple;
        public int iFreeGameMultiple;
        public int iPrizeNoteCount;
        public int iEpicWinGrade;
        public HadesBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }
        public const string LuaCustomStream = "lua/HadesMsg.lua:40";
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The nested SlotBaseInfoBase follows the header directly and comes before either
            // array, so its own layout decides where szResult begins.
            w.Struct(baseInfo, "SlotBaseInfoBase");
            WireInit.CheckLength(szResult, 30, "HadesBaseInfoNoticeDef.szResult");
            // szResult and szPosItems each contribute exactly 30 Int32 values, szResult first,
            // giving 60 array values before iRoundNum.
            for (int _i0 = 0; _i0 < 30; _i0++) w.Int32(szResult[_i0]);
            WireInit.CheckLength(szPosItems, 30, "HadesBaseInfoNoticeDef.szPosItems");
            for (int _i0 = 0; _i0 < 30; _i0++) w.Int32(szPosItems[_i0]);
            // Six Int32 and two Int64 scalars follow the arrays. The Int64 values are lRoundWin
            // and lSpinWin, each placed just after its Int32 neighbour iRoundNum or
            // iRoundMultiple.
            w.Int32(iRoundNum);
            w.Int64(lRoundWin);
            w.Int32(iRoundMultiple);
            w.Int64(lSpinWin);
            w.Int32(iSpinMultiple);
            w.Int32(iFreeGameMultiple);
            w.Int32(iPrizeNoteCount);
            w.Int32(iEpicWinGrade);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            baseInfo = r.Struct(new SlotBaseInfoBase());
            szResult = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++) szResult[_i0] = r.Int32();
            szPosItems = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++) szPosItems[_i0] = r.Int32();
            iRoundNum = r.Int32();
            lRoundWin = r.Int64();
            iRoundMultiple = r.Int32();
            lSpinWin = r.Int64();
            iSpinMultiple = r.Int32();
            iFreeGameMultiple = r.Int32();
            iPrizeNoteCount = r.Int32();
            iEpicWinGrade = r.Int32();
        }
        protected internal override void ReadTrailer(WireReader r)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }
    }
    /// <summary>
    /// Notice with id 40978. Unlike the base-info notice, it has no nested SlotBaseInfoBase and its
    /// arrays do not follow the header directly. iGameType, iFreeTotalRound, iFreeTimes,
    /// lFreeTotalWin and iAddExp come first, even though szResult and szPosItems are declared
    /// before most of them.
    /// </summary>
    public sealed class HadesGameInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "HadesGameInfoNoticeDef";
        public const string LuaModule = "HadesMsg.lua";
        public const ushort MsgID = 40978;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int[] szResult = new int[30]; // 30 strict
        public int[] szPosItems = new int[30]; // 30 strict
        public int iFreeTotalRound;
        public int iFreeTimes;
        public long lFreeTotalWin;
        public int iAddExp;
        public int iRoundNum;
        public long lRoundWin;
        public int iRoundMultiple;
        public long lSpinWin;
        public int iSpinMultiple;
        public int iFreeGameMultiple;
        public long lScatterWin;
        public HadesGameInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // This write sequence, not the field declarations, fixes the layout: five scalars,
            // then both 30-element arrays, then the round and spin values, with lScatterWin last.
            w.Int32(iGameType);
            w.Int32(iFreeTotalRound);
            w.Int32(iFreeTimes);
            w.Int64(lFreeTotalWin);
            w.Int32(iAddExp);
            WireInit.CheckLength(szResult, 30, "HadesGameInfoNoticeDef.szResult");
            for (int _i0 = 0; _i0 < 30; _i0++) w.Int32(szResult[_i0]);
            WireInit.CheckLength(szPosItems, 30, "HadesGameInfoNoticeDef.szPosItems");
            for (int _i0 = 0; _i0 < 30; _i0++) w.Int32(szPosItems[_i0]);
            w.Int32(iRoundNum);
            w.Int64(lRoundWin);
            w.Int32(iRoundMultiple);
            w.Int64(lSpinWin);
            w.Int32(iSpinMultiple);
            w.Int32(iFreeGameMultiple);
            w.Int64(lScatterWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iGameType = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTimes = r.Int32();
            lFreeTotalWin = r.Int64();
            iAddExp = r.Int32();
            // szResult is allocated only after the five leading scalars have been read, which
            // matches where WriteFields puts the arrays.
            szResult = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++) szResult[_i0] = r.Int32();
            szPosItems = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++) szPosItems[_i0] = r.Int32();
            iRoundNum = r.Int32();
            lRoundWin = r.Int64();
            iRoundMultiple = r.Int32();
            lSpinWin = r.Int64();
            iSpinMultiple = r.Int32();
            iFreeGameMultiple = r.Int32();
            lScatterWin = r.Int64();
        }
    }
    /// <summary>
    /// Notice with id 40979 whose body after the header is a single 10-by-3 table of Int32 values.
    /// </summary>
    public sealed class HadesGameItemInfoDef : NetMsg
    {
        public const string LuaClass = "HadesGameItemInfoDef";
        public const string LuaModule = "HadesMsg.lua";
        public const ushort MsgID = 40979;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The factory returns a new 3-element array on each call, so rows built from it do not
        /// share storage.
        /// </summary>
        public int[][] iItemInfos = WireInit.Rows<int[]>(10, () => new int[3]); // 10x3 strict
        public HadesGameItemInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40979;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iItemInfos, 10, "HadesGameItemInfoDef.iItemInfos");
            // Rows go out in row-major order: the outer array is checked against 10, and each row
            // is checked against 3 before its elements are written, giving [0][0], [0][1], [0][2],
            // [1][0] and so on, 30 values in all. Each row's check reuses the outer label, so the
            // label alone does not name the row.
            for (int _i0 = 0; _i0 < 10; _i0++) { WireInit.CheckLength(iItemInfos[_i0], 3, "HadesGameItemInfoDef.iItemInfos"); for (int _i1 = 0; _i1 < 3; _i1++) w.Int32(iItemInfos[_i0][_i1]); }
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iItemInfos = new int[10][];
            // Each row is reallocated as it is read, in the same row-major order as WriteFields,
            // so after reading, iItemInfos[r][c] holds the (3*r + c)-th value of the table.
            for (int _i0 = 0; _i0 < 10; _i0++) { iItemInfos[_i0] = new int[3]; for (int _i1 = 0; _i1 < 3; _i1++) iItemInfos[_i0][_i1] = r.Int32(); }
        }
    }
    /// <summary>
    /// Header-less record of iItemId, iCount and the Int64 lPrizeNum, in that order.
    /// </summary>
    public sealed class HadesPrizeNote : WireStruct
    {
        public const string LuaClass = "HadesPrizeNote";
        public const string LuaModule = "HadesMsg.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public int iItemId;
        public int iCount;
        public long lPrizeNum;
        public HadesPrizeNote()
        {
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iItemId);
            w.Int32(iCount);
            w.Int64(lPrizeNum);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iItemId = r.Int32();
            iCount = r.Int32();
            lPrizeNum = r.Int64();
        }
    }
    /// <summary>
    /// Notice with id 40980, shared with HadesBaseInfoNoticeDef. Its body is a SlotBaseInfoBase,
    /// iRoundID, two 60-element byte arrays, a 2-element byte array, and then iEpicWinGrade and
    /// iBetIndex.
    /// </summary>
    public sealed class HammerBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "HammerBaseInfoNoticeDef";
        public const string LuaModule = "HammerMsgs.lua";
        public const ushort MsgID = 40980;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The @ prefix lets the C# keyword base serve as the field name; the label passed to
        /// Struct is the type name, not this field name.
        /// </summary>
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int iRoundID;
        /// <summary>
        /// New instances start with zero-filled byte arrays of the required sizes, so they can be
        /// written without being filled first.
        /// </summary>
        public byte[] cStoneCount = new byte[60]; // 60 strict
        public byte[] cStoneType = new byte[60]; // 60 strict
        public byte[] cHammerTypeGear = new byte[2]; // 2 strict
        public int iEpicWinGrade;
        public int iBetIndex;
        public HammerBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            WireInit.CheckLength(cStoneCount, 60, "HammerBaseInfoNoticeDef.cStoneCount");
            // Each byte array is written one element at a time through w.Byte: 60 elements for
            // cStoneCount, then 60 for cStoneType, then 2 for cHammerTypeGear. The same index in
            // cStoneCount and cStoneType therefore sits 60 elements apart in the stream.
            for (int _i0 = 0; _i0 < 60; _i0++) w.Byte(cStoneCount[_i0]);
            WireInit.CheckLength(cStoneType, 60, "HammerBaseInfoNoticeDef.cStoneType");
            for (int _i0 = 0; _i0 < 60; _i0++) w.Byte(cStoneType[_i0]);
            WireInit.CheckLength(cHammerTypeGear, 2, "HammerBaseInfoNoticeDef.cHammerTypeGear");
            for (int _i0 = 0; _i0 < 2; _i0++) w.Byte(cHammerTypeGear[_i0]);
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            @base = r.Struct(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            cStoneCount = new byte[60];
            for (int _i0 = 0; _i0 < 60; _i0++) cStoneCount[_i0] = r.Byte();
            cStoneType = new byte[60];
            for (int _i0 = 0; _i0 < 60; _i0++) cStoneType[_i0] = r.Byte();
            cHammerTypeGear = new byte[2];
            for (int _i0 = 0; _i0 < 2; _i0++) cHammerTypeGear[_i0] = r.Byte();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
        }
    }
    /// <summary>
    /// Request with id 8201 whose body is two single bytes, cStoneType and cRage, followed by
    /// iGearIndex and the 64-bit iBetGold.
    /// </summary>
    public sealed class HammerClientBetReqDef : NetMsg
    {
        public const string LuaClass = "HammerClientBetReqDef";
        public const string LuaModule = "HammerMsgs.lua";
        public const ushort MsgID = 8201;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public byte cStoneType;
        public byte cRage;
        public int iGearIndex;
        /// <summary>
        /// iBetGold is a long despite its i prefix and is written with Int64, so the field type and
        /// the writer and reader calls must change together.
        /// </summary>
        public long iBetGold;
        public HammerClientBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8201;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Byte(cStoneType);
            w.Byte(cRage);
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cStoneType = r.Byte();
            cRage = r.Byte();
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
        }
    }
    /// <summary>
    /// Response with id 8194. After cSuccess and iFailedReason it carries iRoundID, iGearIndex, the
    /// single bytes cStoneCount and cBreakStoneCount, and llCurWin.
    /// </summary>
    public sealed class HammerClientBetResDef : NetMsg
    {
        public const string LuaClass = "HammerClientBetResDef";
        public const string LuaModule = "HammerMsgs.lua";
        public const ushort MsgID = 8194;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iGearIndex;
        /// <summary>
        /// Here cStoneCount is a single byte, while HammerBaseInfoNoticeDef has a 60-element array
        /// with the same name.
        /// </summary>
        public byte cStoneCount;
        public byte cBreakStoneCount;
        public long llCurWin;
        public HammerClientBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8194;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iGearIndex);
            w.Byte(cStoneCount);
            w.Byte(cBreakStoneCount);
            w.Int64(llCurWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iGearIndex = r.Int32();
            cStoneCount = r.Byte();
            cBreakStoneCount = r.Byte();
            llCurWin = r.Int64();
        }
    }
    /// <summary>
    /// Response with id 8198, the same id as GoalClientCashOutResDef. Its body is the Goal layout
    /// without iGoalScore, so llWin follows iRoundID directly.
    /// </summary>
    public sealed class HammerClientCashOutResDef : NetMsg
    {
        public const string LuaClass = "HammerClientCashOutResDef";
        public const string LuaModule = "HammerMsgs.lua";
        public const ushort MsgID = 8198;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public long llWin;
        public HammerClientCashOutResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int64(llWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            llWin = r.Int64();
        }
    }
    /// <summary>
    /// Header-less record that mixes value sizes: 3 Int32 grades, iEpicWinGrade, 2 gear bytes,
    /// cStoneType, cStoneCount, the Int64 iBetJQ and iBetIndex.
    /// </summary>
    public sealed class HammerRecordConfigInfoDef : WireStruct
    {
        public const string LuaClass = "HammerRecordConfigInfoDef";
        public const string LuaModule = "HammerMsgs.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public int[] iBigWinGrade = new int[3]; // 3 strict
        public int iEpicWinGrade;
        public byte[] cHammerTypeGear = new byte[2]; // 2 strict
        public byte cStoneType;
        public byte cStoneCount;
        public long iBetJQ;
        public int iBetIndex;
        public HammerRecordConfigInfoDef()
        {
        }
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iBigWinGrade, 3, "HammerRecordConfigInfoDef.iBigWinGrade");
            for (int _i0 = 0; _i0 < 3; _i0++) w.Int32(iBigWinGrade[_i0]);
            w.Int32(iEpicWinGrade);
            // The two gear bytes come after the Int32 values and before the single stone bytes, so
            // they break up any run of same-width values in the stream.
            WireInit.CheckLength(cHammerTypeGear, 2, "HammerRecordConfigInfoDef.cHammerTypeGear");
            for (int _i0 = 0; _i0 < 2; _i0++) w.Byte(cHammerTypeGear[_i0]);
            w.Byte(cStoneType);
            w.Byte(cStoneCount);
            // iBetJQ is a long written with Int64, and iBetIndex follows it, whereas in
            // GoalRecordConfigInfoDef iBetJQ is the last field.
            w.Int64(iBetJQ);
            w.Int32(iBetIndex);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int _i0 = 0; _i0 < 3; _i0++) iBigWinGrade[_i0] = r.Int32();
            iEpicWinGrade = r.Int32();
            cHammerTypeGear = new byte[2];
            for (int _i0 = 0; _i0 < 2; _i0++) cHammerTypeGear[_i0] = r.Byte();
            cStoneType = r.Byte();
            cStoneCount = r.Byte();
            iBetJQ = r.Int64();
            iBetIndex = r.Int32();
        }
    }
}
