/*
 * Defines CandyRush wire messages and a history record, each serialized by WriteFields and parsed
 * by ReadFields in one mirrored fixed order. Three classes carry a MsgHeadDef, which the
 * constructor presets to version 3 and the class's id, and they write that header first.
 * CandyRushBaseInfoNoticeDef embeds a SlotBaseInfoBase struct right after its header.
 * CandyRushGameItemInfoNoticeDef sends a fixed 7 by 12 table row by row. SugarGameInfoRecordMsg
 * has no header and stores its 40-cell boards as SByte instead of Int32.
 */
#pragma warning disable 1591

namespace Clone.Core.Net.Messages
{
    using System;
    using Clone.Core.Net.Wire;


    /// <summary>
    /// CandyRush base-spin info push (server -> client, msg 40980).
    /// </summary>
    public sealed class CandyRushBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "CandyRushBaseInfoNoticeDef";
        public const string LuaModule = "CandyRushMsgs.lua";
        public const ushort MsgID = 40980;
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

        /// <summary>
        /// The literal 40980 matches MsgID and the value the constructor puts in the header's
        /// iMsgType.
        /// </summary>
        public override UInt16 WireMsgId
        {
            get
            {
                return 40980;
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

        /// <summary>
        /// Written as a nested struct right after the header, so its own field layout decides where
        /// iResult begins.
        /// </summary>
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();

        /// <summary>result of the spin.</summary>
        public Int32[] iResult = new Int32[40];

        /// <summary>position flags.</summary>
        public Int32[] iPosFlags = new Int32[40];

        /// <summary>position multipliers.</summary>
        public Int32[] iPosRatio = new Int32[40];

        /// <summary>current round.</summary>
        public Int32 iRoundNum;

        /// <summary>remaining free spins.</summary>
        public Int32 iFreeTimes;

        /// <summary>
        /// iSpinWin, iRoundWin and iFreeTotalWin are Int64 and are written consecutively after
        /// iFreeTimes.
        /// </summary>
        public Int64 iSpinWin;
        public Int64 iRoundWin;
        public Int64 iFreeTotalWin;
        /// <summary>8 entries of removed wins.</summary>
        public Int64[] llRemoveWin = new Int64[8];

        public Int32 iEpicWinGrade;

        public CandyRushBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// Layout is header, baseInfo, three 40-entry Int32 boards, iRoundNum, iFreeTimes, three
        /// Int64 wins, eight Int64 llRemoveWin entries and finally iEpicWinGrade. Each array is
        /// length-checked before its loop.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            WireInit.CheckLength(this.iResult, 40, "CandyRushBaseInfoNoticeDef.iResult");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iResult[i]);
            }

            WireInit.CheckLength(this.iPosFlags, 40, "CandyRushBaseInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iPosFlags[i]);
            }

            WireInit.CheckLength(this.iPosRatio, 40, "CandyRushBaseInfoNoticeDef.iPosRatio");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iPosRatio[i]);
            }

            w.Int32(iRoundNum);
            w.Int32(iFreeTimes);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(this.llRemoveWin, 8, "CandyRushBaseInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 8; i++)
            {
                w.Int64(llRemoveWin[i]);
            }

            w.Int32(iEpicWinGrade);
        }

        /// <summary>
        /// Mirrors WriteFields and allocates new arrays at their fixed lengths of 40 and 8 before
        /// filling them.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // A new SlotBaseInfoBase is passed in and the parsed result replaces the instance
            // created by the field initializer.
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iResult = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iResult[i] = r.Int32();
            }

            iPosFlags = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iPosFlags[i] = r.Int32();
            }

            iPosRatio = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iPosRatio[i] = r.Int32();
            }

            iRoundNum = r.Int32();
            iFreeTimes = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new Int64[8];
            for (int i = 0; i < 8; i++)
            {
                llRemoveWin[i] = r.Int64();
            }

            iEpicWinGrade = r.Int32();
        }
    }

    /// <summary>
    /// CandyRush game item info push (msg 40979).
    /// </summary>
    public sealed class CandyRushGameItemInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "CandyRushGameItemInfoNoticeDef";
        public const string LuaModule = "CandyRushMsgs.lua";
        public const ushort MsgID = 40979;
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
                return 40979;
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

        /// <summary>
        /// Per-item table: 7 rows x 12 values, indexed [item][k].
        /// </summary>
        public Int32[][] iItemInfos = WireInit.Rows<Int32[]>(7, () => new Int32[12]);

        /// <summary>
        /// Presets header version 3 and message type 40979.
        /// </summary>
        public CandyRushGameItemInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40979;
        }

        /// <summary>
        /// Checks that the outer array has 7 rows and that each row has 12 entries, then writes row
        /// by row. Entry [i][k] is therefore Int32 number i*12+k in the payload; for example,
        /// [2][5] is at position 29 of the 84 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(this.iItemInfos, 7, "CandyRushGameItemInfoNoticeDef.iItemInfos");
            for (int i = 0; i < 7; i++)
            {
                WireInit.CheckLength(this.iItemInfos[i], 12, "CandyRushGameItemInfoNoticeDef.iItemInfos");
                for (int k = 0; k < 12; k++)
                {
                    w.Int32(iItemInfos[i][k]);
                }
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Rebuilds the jagged table with new 12-entry rows, filling [i][k] in the same
            // row-major order it was written.
            iItemInfos = new Int32[7][];
            for (int i = 0; i < 7; i++)
            {
                iItemInfos[i] = new Int32[12];
                for (int k = 0; k < 12; k++)
                {
                    iItemInfos[i][k] = r.Int32();
                }
            }
        }
    }

    /// <summary>
    /// Info push for the CandyRush spin result. Carries both base and
    /// free-game state.
    /// </summary>
    public sealed class CandyRushInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "CandyRushInfoNoticeDef";
        public const string LuaModule = "CandyRushMsgs.lua";
        /// <summary>
        /// The same numeric id 40978 is also used by BillionaireInfoNoticeDef; the two classes
        /// differ in WireName and WireModule.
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

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        /// <summary>result of the spin.</summary>
        public Int32[] iResult = new Int32[40];

        /// <summary>position flags.</summary>
        public Int32[] iPosFlags = new Int32[40];

        /// <summary>position multipliers.</summary>
        public Int32[] iPosRatio = new Int32[40];

        /// <summary>current spin's round number.</summary>
        public Int32 iRoundNum;

        /// <summary>game mode discriminator.</summary>
        public Int32 iGameType;

        /// <summary>free spins remaining.</summary>
        public Int32 iFreeTimes;

        /// <summary>total free-game runs awarded.</summary>
        public Int32 iFreeTotalRound;

        /// <summary>money from this single spin.</summary>
        public Int64 iSpinWin;

        /// <summary>money won this round.</summary>
        public Int64 iRoundWin;

        /// <summary>money won across the free-spin run so far.</summary>
        public Int64 iFreeTotalWin;

        /// <summary>removed-wins breakdown.</summary>
        public Int64[] llRemoveWin = new Int64[8];

        /// <summary>
        /// Presets header version 3 and message type 40978.
        /// </summary>
        public CandyRushInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// Unlike CandyRushBaseInfoNoticeDef there is no baseInfo struct and no iEpicWinGrade.
        /// iGameType and iFreeTotalRound are written between iRoundNum and iFreeTimes, so the two
        /// notices' layouts are not interchangeable.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(this.iResult, 40, "CandyRushInfoNoticeDef.iResult");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iResult[i]);
            }

            WireInit.CheckLength(this.iPosFlags, 40, "CandyRushInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iPosFlags[i]);
            }

            WireInit.CheckLength(this.iPosRatio, 40, "CandyRushInfoNoticeDef.iPosRatio");
            for (int i = 0; i < 40; i++)
            {
                w.Int32(iPosRatio[i]);
            }

            w.Int32(iRoundNum);
            w.Int32(iGameType);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(this.llRemoveWin, 8, "CandyRushInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 8; i++)
            {
                w.Int64(llRemoveWin[i]);
            }
        }

        /// <summary>
        /// Reads the header, the three 40-entry boards, four Int32 counters, three Int64 wins and
        /// eight llRemoveWin entries, in the order WriteFields produced them.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iResult[i] = r.Int32();
            }

            iPosFlags = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iPosFlags[i] = r.Int32();
            }

            iPosRatio = new Int32[40];
            for (int i = 0; i < 40; i++)
            {
                iPosRatio[i] = r.Int32();
            }

            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new Int64[8];
            for (int i = 0; i < 8; i++)
            {
                llRemoveWin[i] = r.Int64();
            }
        }
    }

    /// <summary>
    /// Historical game record (msg 65533).
    /// </summary>
    public sealed class SugarGameInfoRecordMsg : NetMsg
    {
        public const string LuaClass = "SugarGameInfoRecordMsg";
        public const string LuaModule = "CandyRushMsgs.lua";
        /// <summary>
        /// No header field or WireHeader override, so the payload begins with bGameType.
        /// </summary>
        public const ushort MsgID = 65533;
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
                return 65533;
            }
        }

        public SByte bGameType;
        /// <summary>
        /// The three boards are SByte arrays, so each cell only holds values from -128 to 127.
        /// Copying from the Int32 boards of the notice messages requires an explicit narrowing
        /// conversion.
        /// </summary>
        public SByte[] iResult = new SByte[40];
        public SByte[] iPosFlags = new SByte[40];
        public SByte[] iPosRatio = new SByte[40];
        public Int32 iRoundNum;
        public Int32 iFreeTimes;
        public Int32 iFreeTotalRound;
        public Int64 iSpinWin;
        public Int64 iRoundWin;
        public Int64 iFreeTotalWin;
        public Int64[] llRemoveWin = new Int64[8];
        public SugarGameInfoRecordMsg()
        {
        }

        /// <summary>
        /// Layout is the SByte bGameType, three 40-entry SByte boards, three Int32 counters, three
        /// Int64 wins and eight Int64 llRemoveWin entries.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(bGameType);
            WireInit.CheckLength(this.iResult, 40, "SugarGameInfoRecordMsg.iResult");
            for (int i = 0; i < 40; i++)
            {
                w.SByte(iResult[i]);
            }

            WireInit.CheckLength(this.iPosFlags, 40, "SugarGameInfoRecordMsg.iPosFlags");
            for (int i = 0; i < 40; i++)
            {
                w.SByte(iPosFlags[i]);
            }

            WireInit.CheckLength(this.iPosRatio, 40, "SugarGameInfoRecordMsg.iPosRatio");
            for (int i = 0; i < 40; i++)
            {
                w.SByte(iPosRatio[i]);
            }

            w.Int32(iRoundNum);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(this.llRemoveWin, 8, "SugarGameInfoRecordMsg.llRemoveWin");
            for (int i = 0; i < 8; i++)
            {
                w.Int64(llRemoveWin[i]);
            }
        }

        /// <summary>
        /// Allocates each board afresh and reads one SByte per cell, in the same order WriteFields
        /// used.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            bGameType = r.SByte();
            iResult = new SByte[40];
            for (int i = 0; i < 40; i++)
            {
                iResult[i] = r.SByte();
            }

            iPosFlags = new SByte[40];
            for (int i = 0; i < 40; i++)
            {
                iPosFlags[i] = r.SByte();
            }

            iPosRatio = new SByte[40];
            for (int i = 0; i < 40; i++)
            {
                iPosRatio[i] = r.SByte();
            }

            iRoundNum = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new Int64[8];
            for (int i = 0; i < 8; i++)
            {
                llRemoveWin[i] = r.Int64();
            }
        }
    }
}
#pragma warning restore 1591
