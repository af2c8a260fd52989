/*
 * Defines the Football module's three fixed-layout messages: a base-info notice and a game-info
 * notice that each begin with a MsgHeadDef, and a header-less config record. Each WriteFields
 * sends its fields to a WireWriter in a fixed order. Its ReadFields reads them back in that same
 * order into freshly allocated arrays of the declared lengths, so the two methods must be edited
 * together. Both notices carry 42-entry result and position-flag arrays. The base-info notice also
 * sends a table of 10 rows of 8 item ratios, row by row.
 */
using Clone.Core.Net.Wire;
using System;
 
#pragma warning disable CS1591

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Uses id 40980, as do EgyptQueenBaseInfoNoticeDef and GoalBaseInfoNoticeDef. Only WireName
    /// and WireModule set them apart.
    /// </summary>
    public sealed class FootballBaseInfoNotice : NetMsg
    {
        public const string LuaClass = "FootballBaseInfoNotice";
        public const string LuaModule = "FootballMsgs.lua";
        public const ushort MsgID = 40980; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        /// <summary>
        /// The @ prefix lets the field keep the C# keyword base as its name. It holds the slot base
        /// info written right after the header.
        /// </summary>
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int[] iResult = new int[42];  /* sizeof= 4 * 42 */
        public int[] iPosFlags = new int[42];  /* sizeof= 4 * 42 */
        public int iRoundNum = new int();
        public int iFreeTimes = new int();
        public int[] iScatterRatio = new int[9];  /* sizeof= 4 * 9 */
        /// <summary>
        /// A jagged array of int[8] rows, ten per the counts both encoders use. Each row is its own
        /// object and could be replaced by one of another length, which is why WriteFields checks
        /// every row as well as the outer array.
        /// </summary>
        public int[][] iItemRatio = WireInit.Rows<int[]>(10, () => new int[8]);  /* 10 x [8] { sizeof= 4 * 8 } */
        public long iSpinWin = new long();
        public long iRoundWin = new long();
        public long iFreeTotalWin = new long();
        public int iEpicWinGrade = new int();

        public FootballBaseInfoNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// After the two structs it writes 84 Int32 values for results and flags, then iRoundNum,
        /// iFreeTimes, 9 scatter ratios and 80 item ratios. It ends with three Int64 win values and
        /// a final Int32 iEpicWinGrade.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            WireInit.CheckLength(iResult, 42, "FootballBaseInfoNotice.iResult");
            for (int i = 0; i < 42; i++) { w.Int32(iResult[i]); }
            WireInit.CheckLength(iPosFlags, 42, "FootballBaseInfoNotice.iPosFlags");
            for (int i = 0; i < 42; i++) { w.Int32(iPosFlags[i]); }
            w.Int32(iRoundNum);
            w.Int32(iFreeTimes);
            WireInit.CheckLength(iScatterRatio, 9, "FootballBaseInfoNotice.iScatterRatio");
            for (int i = 0; i < 9; i++) { w.Int32(iScatterRatio[i]); }
            // The table goes out row-major: all 8 values of row 0, then row 1, and so on. So
            // iItemRatio[2][3] is value 2 * 8 + 3 = 19, counting from 0, within the 80-value
            // block.
            WireInit.CheckLength(iItemRatio, 10, "FootballBaseInfoNotice.iItemRatio");
            // Each row is checked against 8 just before its values are written. Earlier rows have
            // already been passed to w by the time a later row is checked.
            for (int i = 0; i < 10; i++) { WireInit.CheckLength(iItemRatio[i], 8, "FootballBaseInfoNotice.iItemRatio");
                for (int j = 0; j < 8; j++) { w.Int32(iItemRatio[i][j]); }
            }
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            w.Int32(iEpicWinGrade);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            @base = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iResult = new int[42];
            for (int i = 0; i < 42; i++) { iResult[i] = r.Int32(); }
            iPosFlags = new int[42];
            for (int i = 0; i < 42; i++) { iPosFlags[i] = r.Int32(); }
            iRoundNum = r.Int32();
            iFreeTimes = r.Int32();
            iScatterRatio = new int[9];
            for (int i = 0; i < 9; i++) { iScatterRatio[i] = r.Int32(); }
            // Rebuilds the table as new int[10][] with a fresh int[8] per row. It reads in the
            // same row-major order WriteFields used, so every [i][j] comes back at the index it
            // was sent from.
            iItemRatio = new int[10][];
            for (int i = 0; i < 10; i++) { iItemRatio[i] = new int[8];
                for (int j = 0; j < 8; j++) { iItemRatio[i][j] = r.Int32(); }
            }
            // These three Int64 reads and the final Int32 must follow the 80 ratio values exactly
            // as written.
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            iEpicWinGrade = r.Int32();
        }
    }
    /// <summary>
    /// Shares id 40978 with EgyptQueenGameInfoNoticeDef. Unlike the base-info notice, it has no
    /// SlotBaseInfoBase, no ratio tables and no iEpicWinGrade.
    /// </summary>
    public sealed class FootballGameInfoNotice : NetMsg
    {
        public const string LuaClass = "FootballGameInfoNotice";
        public const string LuaModule = "FootballMsgs.lua";
        public const ushort MsgID = 40978; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public int[] iResult = new int[42];  /* sizeof= 4 * 42 */
        public int[] iPosFlags = new int[42];  /* sizeof= 4 * 42 */
        public int iRoundNum = new int();
        public int iGameType = new int();
        public int iSpeID = new int();
        public int iSpeNum = new int();
        public int iSpeRandomSeed = new int();
        public int iFreeTimes = new int();
        public int iFreeTotalRound = new int();
        public long iSpinWin = new long();
        public long iRoundWin = new long();
        public long iFreeTotalWin = new long();

        public FootballGameInfoNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// Header, then 42 results and 42 flags, then seven Int32 scalars from iRoundNum to
        /// iFreeTotalRound, then three Int64 wins. That is 84 + 7 = 91 Int32 values before the 3
        /// Int64 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iResult, 42, "FootballGameInfoNotice.iResult");
            for (int i = 0; i < 42; i++) { w.Int32(iResult[i]); }
            WireInit.CheckLength(iPosFlags, 42, "FootballGameInfoNotice.iPosFlags");
            for (int i = 0; i < 42; i++) { w.Int32(iPosFlags[i]); }
            w.Int32(iRoundNum);
            w.Int32(iGameType);
            w.Int32(iSpeID);
            w.Int32(iSpeNum);
            w.Int32(iSpeRandomSeed);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
        }

        /// <summary>
        /// Reads in the WriteFields order. The seven Int32 scalars look identical on the wire, so
        /// swapping two reads would silently swap their values instead of failing.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = new int[42];
            for (int i = 0; i < 42; i++) { iResult[i] = r.Int32(); }
            iPosFlags = new int[42];
            for (int i = 0; i < 42; i++) { iPosFlags[i] = r.Int32(); }
            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iSpeID = r.Int32();
            iSpeNum = r.Int32();
            iSpeRandomSeed = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
        }
    }
    /// <summary>
    /// Header-less, with id 65534 like EgyptQueenRecordConfigInfoDef, but a different layout:
    /// scatter ratios replace item rates and iBetJQ comes last.
    /// </summary>
    public sealed class FootballRecordConfigInfo : NetMsg
    {
        public const string LuaClass = "FootballRecordConfigInfo";
        public const string LuaModule = "FootballMsgs.lua";
        public const ushort MsgID = 65534; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public int[] iBigWinGrade = new int[3];  /* sizeof= 4 * 3 */
        public int iEpicWinGrade = new int();
        public int[] iScatterRatio = new int[9];  /* sizeof= 4 * 9 */
        public long iBetJQ = new long();

        /// <summary>
        /// Writes 3 grades, iEpicWinGrade and 9 scatter ratios, so 13 Int32 values precede the
        /// single Int64 iBetJQ.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iBigWinGrade, 3, "FootballRecordConfigInfo.iBigWinGrade");
            for (int i = 0; i < 3; i++) { w.Int32(iBigWinGrade[i]); }
            w.Int32(iEpicWinGrade);
            WireInit.CheckLength(iScatterRatio, 9, "FootballRecordConfigInfo.iScatterRatio");
            for (int i = 0; i < 9; i++) { w.Int32(iScatterRatio[i]); }
            w.Int64(iBetJQ);
        }

        /// <summary>
        /// Reads back the same 13 Int32 values, then the Int64, allocating both arrays anew.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) { iBigWinGrade[i] = r.Int32(); }
            iEpicWinGrade = r.Int32();
            iScatterRatio = new int[9];
            for (int i = 0; i < 9; i++) { iScatterRatio[i] = r.Int32(); }
            iBetJQ = r.Int64();
        }
    }
}
