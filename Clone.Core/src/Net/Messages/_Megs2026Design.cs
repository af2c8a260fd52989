/*
 * Defines the wire messages for the Hilo and LegendPK games, plus two Hilo record structs, each
 * pairing a field layout with a WriteFields and a ReadFields that walk the same fields in the same
 * order. Every NetMsg class stamps its header with version 3 and its own message type in the
 * constructor. It writes that header first, then each field in a fixed sequence, and reads them
 * back in exactly that sequence, so any change to one method must be mirrored in the other.
 * Fixed-size arrays go out as exactly their declared element count with no length prefix, and are
 * reallocated on read. The two WireStruct classes have no header or message ID of their own. Hilo
 * and LegendPK reuse the IDs 40980, 8197 and 8198, so the ID alone does not tell those classes
 * apart; their WireModule strings differ.
 */
using Clone.Core.Net.Wire;
#pragma warning disable CS0612, CA1819
namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Notice carrying a Hilo round's state: a header, a nested SlotBaseInfoBase, scalar counters
    /// and ratios, two-slot totals and ranges, and 21-slot open and ratio histories, closed by the
    /// epic-win grade and bet index.
    /// </summary>
    public sealed class HiloBaseInfoNoticeDef : NetMsg
    {
        /// <summary>
        /// WireHeader returns this same instance, so changes made through either name reach the
        /// same object until ReadFields assigns a new one.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The @ prefix escapes the C# keyword; the nested struct is written and read second, right
        /// after the header.
        /// </summary>
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int iRoundID;
        public int iGameState;
        public int iDiffLevel;
        public int iSkipCount;
        public int iRoundCount;
        public int iCard;
        public int iUpRatio;
        public int iDownRatio;
        public int iCurTimes;
        public int iUpTimes;
        public int iDownTimes;
        /// <summary>
        /// The length 2 of these three arrays is fixed by the loops in both methods, not by the
        /// array, so resizing an initializer alone changes nothing that is sent.
        /// </summary>
        public int[] iTotalRoundCount = new int[2];
        public int[] iTotalSkipCount = new int[2];
        public int[] iMaxRange = new int[2];
        /// <summary>
        /// Each 21-slot array travels as 21 consecutive Int32 values, so this pair contributes 42
        /// values to the stream.
        /// </summary>
        public int[] iOpenRecord = new int[21];
        public int[] iOpenRatio = new int[21];
        public int iEpicWinGrade;
        public int iBetIndex;

        /// <summary>
        /// WireName and WireModule hand these two strings to the base class as the script-side
        /// class and module this layout must match.
        /// </summary>
        public const string LuaClass = "HiloBaseInfoNoticeDef";
        public const string LuaModule = "HiloMsgs.lua";
        /// <summary>
        /// LegendPKBaseInfoNoticeDef declares the same 40980, so this constant alone does not
        /// identify the notice.
        /// </summary>
        public const ushort MsgID = 40980;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        /// <summary>
        /// Returns the literal instead of MsgID; the constructor's iMsgType uses the same literal,
        /// so all three must change together.
        /// </summary>
        public override ushort WireMsgId => 40980;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Stamps the outgoing header: version 3 and a message type equal to WireMsgId.
        /// </summary>
        public HiloBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// Emits the header, the nested base, eleven Int32 scalars, five fixed arrays totalling 2 +
        /// 2 + 2 + 21 + 21 = 48 Int32 values, and two trailing Int32 scalars, in the exact order
        /// ReadFields consumes them.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The header leads every NetMsg layout here; the second argument passes along the
            // nested struct's name.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            w.Int32(iGameState);
            w.Int32(iDiffLevel);
            w.Int32(iSkipCount);
            w.Int32(iRoundCount);
            w.Int32(iCard);
            w.Int32(iUpRatio);
            w.Int32(iDownRatio);
            w.Int32(iCurTimes);
            w.Int32(iUpTimes);
            w.Int32(iDownTimes);
            // The loop after it always writes exactly 2 elements, whatever the array holds, and
            // WireInit.CheckLength is handed that count and a class-qualified field label before
            // any element is indexed.
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iTotalRoundCount, 2, "HiloBaseInfoNoticeDef.iTotalRoundCount");
            for (int _i = 0; _i < 2; _i++) w.Int32(iTotalRoundCount[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iTotalSkipCount, 2, "HiloBaseInfoNoticeDef.iTotalSkipCount");
            for (int _i = 0; _i < 2; _i++) w.Int32(iTotalSkipCount[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iMaxRange, 2, "HiloBaseInfoNoticeDef.iMaxRange");
            for (int _i = 0; _i < 2; _i++) w.Int32(iMaxRange[_i]);
            // The count 21 here and in ReadFields must agree; a mismatch would shift every later
            // field, iEpicWinGrade and iBetIndex included.
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iOpenRecord, 21, "HiloBaseInfoNoticeDef.iOpenRecord");
            for (int _i = 0; _i < 21; _i++) w.Int32(iOpenRecord[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iOpenRatio, 21, "HiloBaseInfoNoticeDef.iOpenRatio");
            for (int _i = 0; _i < 21; _i++) w.Int32(iOpenRatio[_i]);
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
        }

        /// <summary>
        /// Reads the layout WriteFields produced, field for field; the stream carries no tags or
        /// lengths, so order and counts are the only framing.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // The header is reassigned from what r.Struct returns, so the version and type stamped
            // by the constructor are kept only if the incoming header carries them.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            @base = r.Struct(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iDiffLevel = r.Int32();
            iSkipCount = r.Int32();
            iRoundCount = r.Int32();
            iCard = r.Int32();
            iUpRatio = r.Int32();
            iDownRatio = r.Int32();
            iCurTimes = r.Int32();
            iUpTimes = r.Int32();
            iDownTimes = r.Int32();
            // Each array is allocated at its fixed size before filling, so an array a caller
            // assigned earlier is replaced rather than written into.
            iTotalRoundCount = new int[2];
            for (int _i = 0; _i < 2; _i++) iTotalRoundCount[_i] = r.Int32();
            iTotalSkipCount = new int[2];
            for (int _i = 0; _i < 2; _i++) iTotalSkipCount[_i] = r.Int32();
            iMaxRange = new int[2];
            for (int _i = 0; _i < 2; _i++) iMaxRange[_i] = r.Int32();
            iOpenRecord = new int[21];
            for (int _i = 0; _i < 21; _i++) iOpenRecord[_i] = r.Int32();
            iOpenRatio = new int[21];
            for (int _i = 0; _i < 21; _i++) iOpenRatio[_i] = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
        }
    }

    /// <summary>
    /// Hilo cash-out request carrying only a round ID after the header; LegendPKClientCashOutReqDef
    /// shares both its ID 8197 and this exact layout.
    /// </summary>
    public sealed class HiloClientCashOutReqDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;

        public const string LuaClass = "HiloClientCashOutReqDef";
        public const string LuaModule = "HiloMsgs.lua";
        public const ushort MsgID = 8197;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8197;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Sets version 3 and type 8197, matching WireMsgId.
        /// </summary>
        public HiloClientCashOutReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        /// <summary>
        /// Header then one Int32; ReadFields mirrors this exactly.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }

    /// <summary>
    /// Reply to a Hilo cash-out: a signed-byte success flag, an Int32 failure reason, the round ID
    /// and a 64-bit win amount.
    /// </summary>
    public sealed class HiloClientCashOutResDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Travels through SByte, so any value stored here must fit in -128..127.
        /// </summary>
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        /// <summary>
        /// Written with Int64, so a win beyond the Int32 range is carried intact.
        /// </summary>
        public long llWin;

        public const string LuaClass = "HiloClientCashOutResDef";
        public const string LuaModule = "HiloMsgs.lua";
        public const ushort MsgID = 8198;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8198;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public HiloClientCashOutResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        /// <summary>
        /// Order is header, cSuccess, iFailedReason, iRoundID, llWin; LegendPKClientCashOutResDef
        /// inserts iGoalScore before llWin, so the two replies sharing ID 8198 cannot be read with
        /// each other's layout.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int64(llWin);
        }

        /// <summary>
        /// Mirrors WriteFields field for field, replacing the header with the one read.
        /// </summary>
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
    /// Hilo open-grid request naming a round, a card round, a difficulty level, a selection, a gear
    /// index and a bet amount.
    /// </summary>
    public sealed class HiloOpenGridReqDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;
        public int iCardRoundID;
        public int iDiffLevel;
        public int iSel;
        public int iGearIndex;
        /// <summary>
        /// A long sent with Int64, so the reader must take 64 bits here; reading it as Int32 would
        /// misalign everything after it.
        /// </summary>
        public long iBetGold;

        public const string LuaClass = "HiloOpenGridReqDef";
        public const string LuaModule = "HiloMsgs.lua";
        public const ushort MsgID = 8199;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8199;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public HiloOpenGridReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8199;
        }

        /// <summary>
        /// Header, five Int32 values, then the Int64 bet last.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
            w.Int32(iCardRoundID);
            w.Int32(iDiffLevel);
            w.Int32(iSel);
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
        }

        /// <summary>
        /// Same order as WriteFields; iBetGold is read with Int64 to match.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoundID = r.Int32();
            iCardRoundID = r.Int32();
            iDiffLevel = r.Int32();
            iSel = r.Int32();
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
        }
    }

    /// <summary>
    /// Reply to an open-grid request; its ID 8196 sits below the request's 8199, so request and
    /// reply cannot be paired by a fixed ID offset.
    /// </summary>
    public sealed class HiloOpenGridResDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iCardRoundID;
        public int iCard;
        public int iUpTimes;
        public int iDownTimes;
        public int iUpRatio;
        public int iDownRatio;
        public int iCurTimes;
        public int iDiffLevel;
        public int iRoundID;
        public int iSkipCount;
        /// <summary>
        /// iResType is the last Int32, directly before the 64-bit running win.
        /// </summary>
        public int iResType;
        public long llCurWin;

        public const string LuaClass = "HiloOpenGridResDef";
        public const string LuaModule = "HiloMsgs.lua";
        public const ushort MsgID = 8196;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8196;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Sets version 3 and type 8196, the same literal WireMsgId returns.
        /// </summary>
        public HiloOpenGridResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8196;
        }

        /// <summary>
        /// Header, the sbyte flag, twelve Int32 values, then the Int64 llCurWin last.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iCardRoundID);
            w.Int32(iCard);
            w.Int32(iUpTimes);
            w.Int32(iDownTimes);
            w.Int32(iUpRatio);
            w.Int32(iDownRatio);
            w.Int32(iCurTimes);
            w.Int32(iDiffLevel);
            w.Int32(iRoundID);
            w.Int32(iSkipCount);
            w.Int32(iResType);
            w.Int64(llCurWin);
        }

        /// <summary>
        /// Consumes the same sequence, so inserting a field in one method without the other shifts
        /// llCurWin and all the Int32 values after the change.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iCardRoundID = r.Int32();
            iCard = r.Int32();
            iUpTimes = r.Int32();
            iDownTimes = r.Int32();
            iUpRatio = r.Int32();
            iDownRatio = r.Int32();
            iCurTimes = r.Int32();
            iDiffLevel = r.Int32();
            iRoundID = r.Int32();
            iSkipCount = r.Int32();
            iResType = r.Int32();
            llCurWin = r.Int64();
        }
    }

    /// <summary>
    /// Nested struct with no header or message ID: three big-win grades, an epic grade, a 64-bit
    /// iBetJQ and two two-slot counters named and sized like the arrays in HiloBaseInfoNoticeDef.
    /// </summary>
    public sealed class HiloRecordConfigInfoDef : WireStruct
    {
        public int[] iBigWinGrade = new int[3];
        public int iEpicWinGrade;
        public long iBetJQ;
        public int[] iTotalRoundCount = new int[2];
        public int[] iTotalSkipCount = new int[2];

        public const string LuaClass = "HiloRecordConfigInfoDef";
        public const string LuaModule = "HiloMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        /// <summary>
        /// Writes 3 + 1 Int32 values, one Int64, then 2 + 2 Int32 values; nothing precedes them,
        /// since a WireStruct writes no header of its own.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iBigWinGrade, 3, "HiloRecordConfigInfoDef.iBigWinGrade");
            for (int _i = 0; _i < 3; _i++) w.Int32(iBigWinGrade[_i]);
            w.Int32(iEpicWinGrade);
            w.Int64(iBetJQ);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iTotalRoundCount, 2, "HiloRecordConfigInfoDef.iTotalRoundCount");
            for (int _i = 0; _i < 2; _i++) w.Int32(iTotalRoundCount[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iTotalSkipCount, 2, "HiloRecordConfigInfoDef.iTotalSkipCount");
            for (int _i = 0; _i < 2; _i++) w.Int32(iTotalSkipCount[_i]);
        }

        /// <summary>
        /// Reads the same nine values in order, reallocating all three arrays at their fixed sizes.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int _i = 0; _i < 3; _i++) iBigWinGrade[_i] = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetJQ = r.Int64();
            iTotalRoundCount = new int[2];
            for (int _i = 0; _i < 2; _i++) iTotalRoundCount[_i] = r.Int32();
            iTotalSkipCount = new int[2];
            for (int _i = 0; _i < 2; _i++) iTotalSkipCount[_i] = r.Int32();
        }
    }

    /// <summary>
    /// Nested struct recording one Hilo round: round ID, difficulty, then four parallel 21-slot
    /// arrays.
    /// </summary>
    public sealed class HiloRecordMsgDef : WireStruct
    {
        public int iRoundID;
        public int iDiffLevel;
        /// <summary>
        /// The four arrays are written one whole array after another, not interleaved per slot, so
        /// slot k of iUpRecord lies 21 values after slot k of iTimesRecord in the stream.
        /// </summary>
        public int[] iOpenRecord = new int[21];
        public int[] iTimesRecord = new int[21];
        public int[] iUpRecord = new int[21];
        public int[] iDownRecord = new int[21];

        public const string LuaClass = "HiloRecordMsgDef";
        public const string LuaModule = "HiloMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        /// <summary>
        /// Two Int32 scalars followed by 4 × 21 = 84 Int32 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iRoundID);
            w.Int32(iDiffLevel);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iOpenRecord, 21, "HiloRecordMsgDef.iOpenRecord");
            for (int _i = 0; _i < 21; _i++) w.Int32(iOpenRecord[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iTimesRecord, 21, "HiloRecordMsgDef.iTimesRecord");
            for (int _i = 0; _i < 21; _i++) w.Int32(iTimesRecord[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iUpRecord, 21, "HiloRecordMsgDef.iUpRecord");
            for (int _i = 0; _i < 21; _i++) w.Int32(iUpRecord[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iDownRecord, 21, "HiloRecordMsgDef.iDownRecord");
            for (int _i = 0; _i < 21; _i++) w.Int32(iDownRecord[_i]);
        }

        /// <summary>
        /// Reads the 86 values back in the same order, allocating each 21-slot array first.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iRoundID = r.Int32();
            iDiffLevel = r.Int32();
            iOpenRecord = new int[21];
            for (int _i = 0; _i < 21; _i++) iOpenRecord[_i] = r.Int32();
            iTimesRecord = new int[21];
            for (int _i = 0; _i < 21; _i++) iTimesRecord[_i] = r.Int32();
            iUpRecord = new int[21];
            for (int _i = 0; _i < 21; _i++) iUpRecord[_i] = r.Int32();
            iDownRecord = new int[21];
            for (int _i = 0; _i < 21; _i++) iDownRecord[_i] = r.Int32();
        }
    }

    /// <summary>
    /// LegendPK notice under the same ID 40980 as the Hilo notice: header, nested base, seven Int32
    /// scalars, three five-slot multiple tables and three signed-byte selections.
    /// </summary>
    public sealed class LegendPKBaseInfoNoticeDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int iRoundID;
        public int iGameState;
        public int iGoalScore;
        public int iEpicWinGrade;
        public int iBetIndex;
        public int iDifficultLevel;
        public int iAreaID;
        /// <summary>
        /// Three five-slot tables, each written as exactly 5 Int32 values, Easy then Normal then
        /// Hard.
        /// </summary>
        public int[] iEasyRewardMultiples = new int[5];
        public int[] iNormalRewardMultiples = new int[5];
        public int[] iHardRewardMultiples = new int[5];
        /// <summary>
        /// Sent with SByte, so each of these three must fit in -128..127.
        /// </summary>
        public sbyte cShooter;
        public sbyte cShooterSuit;
        public sbyte cGoalKeeperSuit;

        public const string LuaClass = "LegendPKBaseInfoNoticeDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 40980;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 40980;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Sets version 3 and type 40980, matching WireMsgId.
        /// </summary>
        public LegendPKBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// Header, base, seven Int32 values, 3 × 5 = 15 table values, then the three sbytes.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            w.Int32(iGameState);
            w.Int32(iGoalScore);
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
            w.Int32(iDifficultLevel);
            w.Int32(iAreaID);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iEasyRewardMultiples, 5, "LegendPKBaseInfoNoticeDef.iEasyRewardMultiples");
            for (int _i = 0; _i < 5; _i++) w.Int32(iEasyRewardMultiples[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iNormalRewardMultiples, 5, "LegendPKBaseInfoNoticeDef.iNormalRewardMultiples");
            for (int _i = 0; _i < 5; _i++) w.Int32(iNormalRewardMultiples[_i]);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iHardRewardMultiples, 5, "LegendPKBaseInfoNoticeDef.iHardRewardMultiples");
            for (int _i = 0; _i < 5; _i++) w.Int32(iHardRewardMultiples[_i]);
            w.SByte(cShooter);
            w.SByte(cShooterSuit);
            w.SByte(cGoalKeeperSuit);
        }

        /// <summary>
        /// Mirrors WriteFields, replacing each table with a new five-element array.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            @base = r.Struct(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iGoalScore = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
            iDifficultLevel = r.Int32();
            iAreaID = r.Int32();
            iEasyRewardMultiples = new int[5];
            for (int _i = 0; _i < 5; _i++) iEasyRewardMultiples[_i] = r.Int32();
            iNormalRewardMultiples = new int[5];
            for (int _i = 0; _i < 5; _i++) iNormalRewardMultiples[_i] = r.Int32();
            iHardRewardMultiples = new int[5];
            for (int _i = 0; _i < 5; _i++) iHardRewardMultiples[_i] = r.Int32();
            cShooter = r.SByte();
            cShooterSuit = r.SByte();
            cGoalKeeperSuit = r.SByte();
        }
    }

    /// <summary>
    /// LegendPK auto-bet request: gear index, 64-bit bet, difficulty, target score, five position
    /// indexes and the three signed-byte selections.
    /// </summary>
    public sealed class LegendPKClientAutoBetReqDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGearIndex;
        public long iBetGold;
        public int iDifficultyLevel;
        /// <summary>
        /// Declared before iTargetScore, yet both methods put iTargetScore first on the wire;
        /// declaration order does not decide this layout.
        /// </summary>
        public int[] iPosIndexes = new int[5];
        public int iTargetScore;
        public sbyte cShooter;
        public sbyte cShooterSuit;
        public sbyte cGoalKeeperSuit;

        public const string LuaClass = "LegendPKClientAutoBetReqDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8202;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8202;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Sets version 3 and type 8202, matching WireMsgId.
        /// </summary>
        public LegendPKClientAutoBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8202;
        }

        /// <summary>
        /// Order is header, iGearIndex, iBetGold, iDifficultyLevel, iTargetScore, the five
        /// iPosIndexes, then cShooter, cShooterSuit and cGoalKeeperSuit.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iDifficultyLevel);
            w.Int32(iTargetScore);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iPosIndexes, 5, "LegendPKClientAutoBetReqDef.iPosIndexes");
            for (int _i = 0; _i < 5; _i++) w.Int32(iPosIndexes[_i]);
            w.SByte(cShooter);
            w.SByte(cShooterSuit);
            w.SByte(cGoalKeeperSuit);
        }

        /// <summary>
        /// Follows the same order as WriteFields, iTargetScore before the position array, so
        /// reordering the declarations is harmless but reordering these lines is not.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iDifficultyLevel = r.Int32();
            iTargetScore = r.Int32();
            iPosIndexes = new int[5];
            for (int _i = 0; _i < 5; _i++) iPosIndexes[_i] = r.Int32();
            cShooter = r.SByte();
            cShooterSuit = r.SByte();
            cGoalKeeperSuit = r.SByte();
        }
    }

    /// <summary>
    /// Reply to an auto-bet: success flag, failure reason, round, goal and target scores, the five
    /// positions, a ratio, difficulty and a 64-bit win.
    /// </summary>
    public sealed class LegendPKClientAutoBetResDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iGoalScore;
        public int iTargetScore;
        /// <summary>
        /// Echoes the request's five-slot shape; like every fixed array here it is reallocated on
        /// read.
        /// </summary>
        public int[] iPosIndexes = new int[5];
        public int iRatio;
        public int iDifficultyLevel;
        public long llWin;

        public const string LuaClass = "LegendPKClientAutoBetResDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8200;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8200;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public LegendPKClientAutoBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8200;
        }

        /// <summary>
        /// Header, the sbyte flag, four Int32 values, the five position indexes, two more Int32
        /// values and the Int64 win last.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int32(iTargetScore);
            global::Clone.Core.Net.Wire.WireInit.CheckLength(iPosIndexes, 5, "LegendPKClientAutoBetResDef.iPosIndexes");
            for (int _i = 0; _i < 5; _i++) w.Int32(iPosIndexes[_i]);
            w.Int32(iRatio);
            w.Int32(iDifficultyLevel);
            w.Int64(llWin);
        }

        /// <summary>
        /// Reads the same fields in the same order, ending with llWin as an Int64.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            iTargetScore = r.Int32();
            iPosIndexes = new int[5];
            for (int _i = 0; _i < 5; _i++) iPosIndexes[_i] = r.Int32();
            iRatio = r.Int32();
            iDifficultyLevel = r.Int32();
            llWin = r.Int64();
        }
    }

    /// <summary>
    /// LegendPK single-bet request: like the auto-bet request, but one iPosIndex instead of five
    /// and no target score.
    /// </summary>
    public sealed class LegendPKClientBetReqDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGearIndex;
        public long iBetGold;
        public int iDifficultyLevel;
        public int iPosIndex;
        public sbyte cShooter;
        public sbyte cShooterSuit;
        public sbyte cGoalKeeperSuit;

        public const string LuaClass = "LegendPKClientBetReqDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8201;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8201;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public LegendPKClientBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8201;
        }

        /// <summary>
        /// Header, Int32 gear, Int64 bet, Int32 difficulty and position, then the three sbytes.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iDifficultyLevel);
            w.Int32(iPosIndex);
            w.SByte(cShooter);
            w.SByte(cShooterSuit);
            w.SByte(cGoalKeeperSuit);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iDifficultyLevel = r.Int32();
            iPosIndex = r.Int32();
            cShooter = r.SByte();
            cShooterSuit = r.SByte();
            cGoalKeeperSuit = r.SByte();
        }
    }

    /// <summary>
    /// Reply to a single bet under ID 8194: success flag, failure reason, round ID and difficulty,
    /// with no win amount.
    /// </summary>
    public sealed class LegendPKClientBetResDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iDifficultyLevel;

        public const string LuaClass = "LegendPKClientBetResDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8194;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8194;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public LegendPKClientBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8194;
        }

        /// <summary>
        /// Header, one sbyte, then three Int32 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iDifficultyLevel);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iDifficultyLevel = r.Int32();
        }
    }

    /// <summary>
    /// Shares ID 8197 and the header-plus-round-ID layout with HiloClientCashOutReqDef.
    /// </summary>
    public sealed class LegendPKClientCashOutReqDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;

        public const string LuaClass = "LegendPKClientCashOutReqDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8197;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8197;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public LegendPKClientCashOutReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }

    /// <summary>
    /// LegendPK cash-out reply; compared with the Hilo reply under the same ID 8198 it adds
    /// iGoalScore between iRoundID and llWin.
    /// </summary>
    public sealed class LegendPKClientCashOutResDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iGoalScore;
        public long llWin;

        public const string LuaClass = "LegendPKClientCashOutResDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        public const ushort MsgID = 8198;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => 8198;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public LegendPKClientCashOutResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        /// <summary>
        /// Header, sbyte flag, three Int32 values, then the Int64 win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int64(llWin);
        }

        /// <summary>
        /// Mirrors WriteFields; reading a Hilo cash-out reply with this method would take its llWin
        /// bytes as iGoalScore.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            llWin = r.Int64();
        }
    }

}
