/*
 * Defines the Goal module's messages: a base-info notice, single and auto bet requests with their
 * result messages, and a cash-out request. Every class starts its payload with a MsgHeadDef. Its
 * constructor presets that header to version 3 and to a type equal to its own MsgID. Fixed-size
 * scalars and 5-entry arrays follow the header. WriteFields emits the fields in a set order, and
 * ReadFields reads the same sequence back, replacing the header and allocating new arrays. Any
 * change to one method has to be made to the other at the same position.
 */
using Clone.Core.Net.Wire;
using System;
 
#pragma warning disable CS1591

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Id 40980 is shared with the Egypt and Football base-info notices, so only WireName and
    /// WireModule tell them apart.
    /// </summary>
    public sealed class GoalBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "GoalBaseInfoNoticeDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 40980; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int iRoundID = new int();
        public int iGameState = new int();
        public int iGoalScore = new int();
        public int iEpicWinGrade = new int();
        public int iBetIndex = new int();
        public int iDifficultLevel = new int();
        public int iAreaID = new int();
        /// <summary>
        /// Three separate 5-entry tables, sent in easy, normal, hard order. Each is its own array,
        /// so each gets its own length check and read allocation.
        /// </summary>
        public int[] iEasyRewardMultiples = new int[5];  /* sizeof= 4 * 5 */
        public int[] iNormalRewardMultiples = new int[5];  /* sizeof= 4 * 5 */
        public int[] iHardRewardMultiples = new int[5];  /* sizeof= 4 * 5 */

        public GoalBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// Order: header, base struct, seven Int32 scalars from iRoundID to iAreaID, then the easy,
        /// normal and hard tables. That is 7 + 15 = 22 Int32 values after the two structs.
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
            WireInit.CheckLength(iEasyRewardMultiples, 5, "GoalBaseInfoNoticeDef.iEasyRewardMultiples");
            for (int i = 0; i < 5; i++) { w.Int32(iEasyRewardMultiples[i]); }
            WireInit.CheckLength(iNormalRewardMultiples, 5, "GoalBaseInfoNoticeDef.iNormalRewardMultiples");
            for (int i = 0; i < 5; i++) { w.Int32(iNormalRewardMultiples[i]); }
            WireInit.CheckLength(iHardRewardMultiples, 5, "GoalBaseInfoNoticeDef.iHardRewardMultiples");
            for (int i = 0; i < 5; i++) { w.Int32(iHardRewardMultiples[i]); }
        }

        /// <summary>
        /// Reads the same 22 values in the same order, allocating each table fresh, so a received
        /// message never shares arrays with the previous contents.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            @base = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iGoalScore = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
            iDifficultLevel = r.Int32();
            iAreaID = r.Int32();
            iEasyRewardMultiples = new int[5];
            for (int i = 0; i < 5; i++) { iEasyRewardMultiples[i] = r.Int32(); }
            iNormalRewardMultiples = new int[5];
            for (int i = 0; i < 5; i++) { iNormalRewardMultiples[i] = r.Int32(); }
            iHardRewardMultiples = new int[5];
            for (int i = 0; i < 5; i++) { iHardRewardMultiples[i] = r.Int32(); }
        }
    }
    /// <summary>
    /// Id 8202. It has the same leading fields as GoalClientBetReqDef, but adds iTargetScore and
    /// carries five position indexes instead of a single iPosIndex.
    /// </summary>
    public sealed class GoalClientAutoBetReqDef : NetMsg
    {
        public const string LuaClass = "GoalClientAutoBetReqDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8202; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public int iGearIndex = new int();
        public long iBetGold = new long();
        public int iDifficultyLevel = new int();
        public int iTargetScore = new int();
        public int[] iPosIndexes = new int[5];  /* sizeof= 4 * 5 */

        public GoalClientAutoBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8202;
        }

        /// <summary>
        /// iBetGold is the only Int64 and sits second, between iGearIndex and iDifficultyLevel. The
        /// five indexes close the payload.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iDifficultyLevel);
            w.Int32(iTargetScore);
            // All five indexes are always sent, because the loop always writes indexes 0 to 4. An
            // array shorter than 5 cannot encode fewer positions.
            WireInit.CheckLength(iPosIndexes, 5, "GoalClientAutoBetReqDef.iPosIndexes");
            for (int i = 0; i < 5; i++) { w.Int32(iPosIndexes[i]); }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iDifficultyLevel = r.Int32();
            iTargetScore = r.Int32();
            iPosIndexes = new int[5];
            for (int i = 0; i < 5; i++) { iPosIndexes[i] = r.Int32(); }
        }
    }
    /// <summary>
    /// Id 8200. It carries the same-named iTargetScore, iDifficultyLevel and five position indexes
    /// as the auto-bet request, plus cSuccess, iFailedReason, iRoundID, iGoalScore, iRatio and
    /// llWin.
    /// </summary>
    public sealed class GoalClientAutoBetResDef : NetMsg
    {
        public const string LuaClass = "GoalClientAutoBetResDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8200; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        /// <summary>
        /// A signed byte written with SByte, so it takes a single sbyte slot between the header and
        /// iFailedReason.
        /// </summary>
        public sbyte cSuccess = new sbyte();
        public int iFailedReason = new int();
        public int iRoundID = new int();
        public int iGoalScore = new int();
        public int iTargetScore = new int();
        public int[] iPosIndexes = new int[5];  /* sizeof= 4 * 5 */
        public int iRatio = new int();
        public int iDifficultyLevel = new int();
        public long llWin = new long();

        public GoalClientAutoBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8200;
        }

        /// <summary>
        /// Order: header, cSuccess as SByte, four Int32 values from iFailedReason to iTargetScore,
        /// five position indexes, iRatio and iDifficultyLevel. It ends with llWin as the only
        /// Int64.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iGoalScore);
            w.Int32(iTargetScore);
            WireInit.CheckLength(iPosIndexes, 5, "GoalClientAutoBetResDef.iPosIndexes");
            for (int i = 0; i < 5; i++) { w.Int32(iPosIndexes[i]); }
            w.Int32(iRatio);
            w.Int32(iDifficultyLevel);
            w.Int64(llWin);
        }

        /// <summary>
        /// Reads cSuccess as a single SByte first. Reading it with Int32 would shift every later
        /// field by three positions' worth of bytes.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iGoalScore = r.Int32();
            iTargetScore = r.Int32();
            iPosIndexes = new int[5];
            for (int i = 0; i < 5; i++) { iPosIndexes[i] = r.Int32(); }
            iRatio = r.Int32();
            iDifficultyLevel = r.Int32();
            llWin = r.Int64();
        }
    }
    /// <summary>
    /// Id 8201. It carries a single iPosIndex where the auto-bet request carries five indexes, and
    /// has no target score.
    /// </summary>
    public sealed class GoalClientBetReqDef : NetMsg
    {
        public const string LuaClass = "GoalClientBetReqDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8201; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public int iGearIndex = new int();
        public long iBetGold = new long();
        public int iDifficultyLevel = new int();
        public int iPosIndex = new int();

        public GoalClientBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8201;
        }

        /// <summary>
        /// Header, iGearIndex, iBetGold as Int64, iDifficultyLevel, then iPosIndex. ReadFields
        /// below follows the same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iDifficultyLevel);
            w.Int32(iPosIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iDifficultyLevel = r.Int32();
            iPosIndex = r.Int32();
        }
    }
    /// <summary>
    /// Id 8194. Unlike GoalClientAutoBetResDef, it carries only cSuccess, iFailedReason, iRoundID
    /// and iDifficultyLevel, with no score, position, ratio or win fields.
    /// </summary>
    public sealed class GoalClientBetResDef : NetMsg
    {
        public const string LuaClass = "GoalClientBetResDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8194; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public sbyte cSuccess = new sbyte();
        public int iFailedReason = new int();
        public int iRoundID = new int();
        public int iDifficultyLevel = new int();

        public GoalClientBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8194;
        }

        /// <summary>
        /// One SByte followed by three Int32 values after the header.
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
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iDifficultyLevel = r.Int32();
        }
    }
    /// <summary>
    /// Id 8197. It carries only the header and iRoundID, the same Int32 field name the base-info
    /// notice and both result messages carry.
    /// </summary>
    public sealed class GoalClientCashOutReqDef : NetMsg
    {
        public const string LuaClass = "GoalClientCashOutReqDef";
        public const string LuaModule = "GoalMsgs.lua";
        public const ushort MsgID = 8197; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public int iRoundID = new int();

        /// <summary>
        /// Sets version 3 and type 8197 like the other Goal messages. ReadFields overwrites both
        /// with the received header.
        /// </summary>
        public GoalClientCashOutReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
        }

        /// <summary>
        /// The header is read before iRoundID, matching the write order above.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }
}
