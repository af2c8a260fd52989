/*
 * Declares the Legend PK wire types: two record structs and a shooting request and response pair.
 * Each type serializes itself field by field through a WriteFields and ReadFields pair, and the
 * read order has to mirror the write order exactly. Both messages write their MsgHeadDef header
 * ahead of the body. Their constructors preset that header to version 3 and to the message's own
 * ID. Where the wire order differs from the field declaration order, the two methods define the
 * layout and the declarations do not.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    // ---------- Struct: LegendPKRecordConfigInfoDef ----------
    public sealed class LegendPKRecordConfigInfoDef : WireStruct
    {
        /// <summary>
        /// WireName returns this constant and WireModule returns LuaModule, so every instance
        /// reports the same pair.
        /// </summary>
        public const string LuaClass = "LegendPKRecordConfigInfoDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        /// <summary>
        /// The count 3 also appears in CheckLength, the write loop and the read allocation, so
        /// changing the size means editing all four places.
        /// </summary>
        public int[]   iBigWinGrade  = new int[3]; // static count=3
        public int     iEpicWinGrade;
        /// <summary>
        /// The count 5 is repeated in the same four places as the 3 above.
        /// </summary>
        public int[]   iRewardMultiples = new int[5]; // static count=5
        public long    iBetJQ;
        public sbyte   cShooter;
        public sbyte   cShooterSuit;
        public sbyte   cGoalKeeperSuit;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// The wire layout is 3 Int32 grades, the Int32 epic grade, 5 Int32 multiples, one Int64
        /// and three SBytes: 9 Int32 values in all.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The loop writes exactly 3 values whatever the array's length, so the length is
            // checked against 3 first, under the field's qualified name.
            WireInit.CheckLength(iBigWinGrade, 3, "LegendPKRecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++) { w.Int32(iBigWinGrade[i]); }
            w.Int32(iEpicWinGrade);
            WireInit.CheckLength(iRewardMultiples, 5, "LegendPKRecordConfigInfoDef.iRewardMultiples");
            for (int i = 0; i < 5; i++) { w.Int32(iRewardMultiples[i]); }
            w.Int64(iBetJQ);
            w.SByte(cShooter);
            w.SByte(cShooterSuit);
            w.SByte(cGoalKeeperSuit);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Reading allocates a new array instead of filling the old one, so an array a caller
            // still holds keeps its previous values.
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) { iBigWinGrade[i] = r.Int32(); }
            iEpicWinGrade = r.Int32();
            iRewardMultiples = new int[5];
            for (int i = 0; i < 5; i++) { iRewardMultiples[i] = r.Int32(); }
            iBetJQ = r.Int64();
            cShooter = r.SByte();
            cShooterSuit = r.SByte();
            cGoalKeeperSuit = r.SByte();
        }
    }

    // ---------- Struct: LegendPKRecordMsgDef ----------
    public sealed class LegendPKRecordMsgDef : WireStruct
    {
        public const string LuaClass = "LegendPKRecordMsgDef";
        public const string LuaModule = "LegendPKMsgs.lua";
        /// <summary>
        /// iShootPos is declared first but goes on the wire last, after the three Int32 scalars;
        /// the wire layout follows WriteFields and ReadFields, not this declaration order.
        /// </summary>
        public int[]   iShootPos = new int[5]; // static count=5
        public int     iRoundID;
        public int     iGoalScore;
        public int     iDifficultyLevel;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// Writes the round ID, goal score and difficulty level, then the 5 shoot positions: 8
        /// Int32 values in total.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int32(iDifficultyLevel);
            WireInit.CheckLength(iShootPos, 5, "LegendPKRecordMsgDef.iShootPos");
            for (int i = 0; i < 5; i++) { w.Int32(iShootPos[i]); }
        }
        protected internal override void ReadFields(WireReader r)
        {
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            iDifficultyLevel = r.Int32();
            iShootPos = new int[5];
            for (int i = 0; i < 5; i++) { iShootPos[i] = r.Int32(); }
        }
    }

    // ---------- Message: LegendPKClientShootingReq ----------
    public sealed class LegendPKClientShootingReq : NetMsg
    {
        public const string LuaClass = "LegendPKClientShootingReq";
        public const string LuaModule = "LegendPKMsgs.lua";
        /// <summary>
        /// The constructor also copies this value into the header's iMsgType, so the two must
        /// change together.
        /// </summary>
        public const ushort MsgID = 8195;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;
        public int iShootingIndex;
        public int iPosIndex;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>
        /// Presets the header so that a request built here carries version 3 and type 8195 without
        /// further setup.
        /// </summary>
        public LegendPKClientShootingReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8195;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // The header is written ahead of every body field, and ReadFields reads it back in the
            // same first position.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
            w.Int32(iShootingIndex);
            w.Int32(iPosIndex);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // The result of reading into a fresh MsgHeadDef is assigned to the field, so the
            // values preset by the constructor are replaced by the received ones.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
            iShootingIndex = r.Int32();
            iPosIndex = r.Int32();
        }
    }

    // ---------- Message: LegendPKClientShootingRes ----------
    public sealed class LegendPKClientShootingRes : NetMsg
    {
        public const string LuaClass = "LegendPKClientShootingRes";
        public const string LuaModule = "LegendPKMsgs.lua";
        /// <summary>
        /// The request counterpart uses 8195; the constructor repeats this 8196 in the header.
        /// </summary>
        public const ushort MsgID = 8196;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iShootingIndex;
        public int    iPosIndex;
        public int    iRatio;
        public int    iRoundID;
        public int    iDifficultyLevel;
        public long   llCurWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LegendPKClientShootingRes()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8196;
        }

        /// <summary>
        /// After the header come one SByte success flag, six Int32 values and one Int64 win, in
        /// that order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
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
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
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
}
