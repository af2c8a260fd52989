/*
 * Defines four SugarCrush message types with fixed-size layouts. Each writes a MsgHeadDef header,
 * then its scalars and fixed-length arrays in one order, and reads them back in that same order.
 * WriteFields emits only the array elements and no lengths. For that reason, each array is passed
 * to WireInit.CheckLength with its expected count before writing, and ReadFields allocates it
 * again at that count. SugarCrushGameInfoRecordMsg and SugarCrushInfoNoticeDef have identical
 * field order and types and differ only in class name and message id. SugarCrushBaseInfoNoticeDef
 * adds a SlotBaseInfoBase after the header, leaves out iGameType and iFreeTotalRound, and ends
 * with iEpicWinGrade.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// After the header and baseInfo, the body holds 64 Int32 and 6 Int64 values. In order these
    /// are: 30 iResult values, 30 iPosFlags values, iRoundMutiple, iRoundNum, iFreeTimes, three
    /// long win totals, three llRemoveWin values, and finally iEpicWinGrade.
    /// </summary>
    public sealed class SugarCrushBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "SugarCrushBaseInfoNoticeDef";
        public const string LuaModule = "SugarCrushMsgs.lua";
        public const ushort MsgID = 40980;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SugarCrushBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        /// <summary>
        /// Both grids must hold exactly 30 entries. Each write loop runs a fixed 30 times whatever
        /// the array's actual length.
        /// </summary>
        public int[] iResult = new int[30];
        public int[] iPosFlags = new int[30];
        public int iRoundMutiple;
        public int iRoundNum;
        public int iFreeTimes;
        /// <summary>
        /// These three fields are long and are written with Int64, even though their prefix matches
        /// the int fields around them.
        /// </summary>
        public long iSpinWin;
        public long iRoundWin;
        public long iFreeTotalWin;
        /// <summary>
        /// llRemoveWin always holds three Int64 values and sits between iFreeTotalWin and
        /// iEpicWinGrade.
        /// </summary>
        public long[] llRemoveWin = new long[3];
        public int iEpicWinGrade;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            // CheckLength receives the expected count and a Class.field label. The loop after it
            // then writes exactly that many values.
            WireInit.CheckLength(iResult, 30, "SugarCrushBaseInfoNoticeDef.iResult");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iResult[i]);
            }
            WireInit.CheckLength(iPosFlags, 30, "SugarCrushBaseInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iPosFlags[i]);
            }
            w.Int32(iRoundMutiple);
            w.Int32(iRoundNum);
            w.Int32(iFreeTimes);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(llRemoveWin, 3, "SugarCrushBaseInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 3; i++)
            {
                w.Int64(llRemoveWin[i]);
            }
            w.Int32(iEpicWinGrade);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // baseInfo is read immediately after the header, in the same position WriteFields
            // gives it, and before either array.
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            // Each read creates new arrays. Any reference to the previous iResult held elsewhere
            // keeps the old values and does not see the received ones.
            iResult = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iResult[i] = r.Int32();
            }
            iPosFlags = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iPosFlags[i] = r.Int32();
            }
            iRoundMutiple = r.Int32();
            iRoundNum = r.Int32();
            iFreeTimes = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[3];
            for (int i = 0; i < 3; i++)
            {
                llRemoveWin[i] = r.Int64();
            }
            // iEpicWinGrade is the final value. A reader that stops before it would leave it at
            // its previous value.
            iEpicWinGrade = r.Int32();
        }
    }

    /// <summary>
    /// The layout after the header is 65 Int32 and 6 Int64 values. These are iResult and iPosFlags
    /// at 30 each, five ints (iRoundMutiple, iRoundNum, iGameType, iFreeTimes, iFreeTotalRound),
    /// three longs, and then three llRemoveWin values.
    /// </summary>
    public sealed class SugarCrushGameInfoRecordMsg : NetMsg
    {
        public const string LuaClass = "SugarCrushGameInfoRecordMsg";
        public const string LuaModule = "SugarCrushMsgs.lua";
        public const ushort MsgID = 65533;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SugarCrushGameInfoRecordMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65533;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int[] iResult = new int[30];
        public int[] iPosFlags = new int[30];
        public int iRoundMutiple;
        public int iRoundNum;
        public int iGameType;
        public int iFreeTimes;
        public int iFreeTotalRound;
        public long iSpinWin;
        public long iRoundWin;
        public long iFreeTotalWin;
        public long[] llRemoveWin = new long[3];

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iResult, 30, "SugarCrushGameInfoRecordMsg.iResult");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iResult[i]);
            }
            WireInit.CheckLength(iPosFlags, 30, "SugarCrushGameInfoRecordMsg.iPosFlags");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iPosFlags[i]);
            }
            w.Int32(iRoundMutiple);
            w.Int32(iRoundNum);
            // iGameType and iFreeTotalRound sit inside the run of ints. Compared with
            // SugarCrushBaseInfoNoticeDef after its arrays, the long values therefore begin two
            // Int32 positions later.
            w.Int32(iGameType);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(llRemoveWin, 3, "SugarCrushGameInfoRecordMsg.llRemoveWin");
            for (int i = 0; i < 3; i++)
            {
                w.Int64(llRemoveWin[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Like the other SugarCrush readers, this replaces each array with a new one of fixed
            // size rather than filling the existing one.
            iResult = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iResult[i] = r.Int32();
            }
            iPosFlags = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iPosFlags[i] = r.Int32();
            }
            iRoundMutiple = r.Int32();
            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[3];
            for (int i = 0; i < 3; i++)
            {
                llRemoveWin[i] = r.Int64();
            }
        }
    }

    /// <summary>
    /// iItemInfos is a grid of 7 rows by 12 columns, sent row by row with no row or column counts.
    /// That makes 84 Int32 values after the header. For example, element [2][5] is value 2*12+5 =
    /// 29, counting from zero.
    /// </summary>
    public sealed class SugarCrushGameItemInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "SugarCrushGameItemInfoNoticeDef";
        public const string LuaModule = "SugarCrushMsgs.lua";
        public const ushort MsgID = 40979;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SugarCrushGameItemInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40979;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The default grid comes from WireInit.Rows with a factory that makes each row.
        /// WriteFields requires exactly 7 rows of 12.
        /// </summary>
        public int[][] iItemInfos = WireInit.Rows(7, (() => new int[12]));

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iItemInfos, 7, "SugarCrushGameItemInfoNoticeDef.iItemInfos");
            for (int i = 0; i < 7; i++)
            {
                // Each row goes to CheckLength separately, under the same label as the outer
                // check, before its 12 values are written.
                WireInit.CheckLength(iItemInfos[i], 12, "SugarCrushGameItemInfoNoticeDef.iItemInfos");
                for (int i2 = 0; i2 < 12; i2++)
                {
                    w.Int32(iItemInfos[i][i2]);
                }
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The reader builds a new outer array and a new 12-element row for each index.
            // Whatever rows the field held before are discarded.
            iItemInfos = new int[7][];
            for (int i = 0; i < 7; i++)
            {
                iItemInfos[i] = new int[12];
                for (int i2 = 0; i2 < 12; i2++)
                {
                    iItemInfos[i][i2] = r.Int32();
                }
            }
        }
    }

    /// <summary>
    /// Has the same field order and widths as SugarCrushGameInfoRecordMsg, so the body is again 65
    /// Int32 then 6 Int64 values. Only MsgID and LuaClass tell the two apart.
    /// </summary>
    public sealed class SugarCrushInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "SugarCrushInfoNoticeDef";
        public const string LuaModule = "SugarCrushMsgs.lua";
        public const ushort MsgID = 40978;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SugarCrushInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int[] iResult = new int[30];
        public int[] iPosFlags = new int[30];
        public int iRoundMutiple;
        public int iRoundNum;
        public int iGameType;
        public int iFreeTimes;
        public int iFreeTotalRound;
        public long iSpinWin;
        public long iRoundWin;
        public long iFreeTotalWin;
        public long[] llRemoveWin = new long[3];

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iResult, 30, "SugarCrushInfoNoticeDef.iResult");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iResult[i]);
            }
            WireInit.CheckLength(iPosFlags, 30, "SugarCrushInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(iPosFlags[i]);
            }
            w.Int32(iRoundMutiple);
            w.Int32(iRoundNum);
            w.Int32(iGameType);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            // llRemoveWin is written last here, because this type has no iEpicWinGrade.
            WireInit.CheckLength(llRemoveWin, 3, "SugarCrushInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 3; i++)
            {
                w.Int64(llRemoveWin[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iResult[i] = r.Int32();
            }
            iPosFlags = new int[30];
            for (int i = 0; i < 30; i++)
            {
                iPosFlags[i] = r.Int32();
            }
            iRoundMutiple = r.Int32();
            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[3];
            for (int i = 0; i < 3; i++)
            {
                llRemoveWin[i] = r.Int64();
            }
        }
    }
}
