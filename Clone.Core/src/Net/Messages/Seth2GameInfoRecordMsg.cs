/*
 * Describes a Seth2 game-info record message with the same field order and types as
 * Seth2InfoNoticeDef, but with its own wire id 65533. WriteFields and ReadFields walk the fields
 * in one shared order and must stay mirrored. Unlike Seth2BaseInfoNoticeDef, it carries no
 * SlotBaseInfoBase and drops iEpicWinGrade. In their place it adds game type, free-round counters,
 * a scatter win and two trailing multiple-up bytes. The layout is positional, so any change to
 * order, width or array length changes what the peer decodes.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>Seth2GameInfoRecordMsg outProto (wire 65533). 1:1 Lua module "Seth2Msgs.lua".</summary>
    public sealed class Seth2GameInfoRecordMsg : NetMsg
    {
        public const string LuaClass = "Seth2GameInfoRecordMsg";
        public const string LuaModule = "Seth2Msgs.lua";
        /// <summary>
        /// The constructor copies this id into the header's iMsgType. It differs from
        /// Seth2InfoNoticeDef's id even though the body layout is identical.
        /// </summary>
        public const ushort MsgID = 65533; // 0xFFFD
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int iFreeTotalRound;
        public int iFreeTimes;
        public long llFreeTotalWin;
        public int[] iResult = new int[30];
        public int[] iPosFlags = new int[30];
        public int iRoundNum;
        /// <summary>
        /// Written and read as a 64-bit value with Int64, like llSpinWin.
        /// </summary>
        public long iRoundWin;
        public long llSpinWin;
        public int iFreeGameMultiple;
        public long llScatterWin;
        public long[] llRemoveWin = new long[10];
        public int iQueenAdd;
        public int iRandomSeed;
        public sbyte cSuperFree;
        public sbyte cSpecialActId;
        public sbyte cBetLockRound;
        public int iChangeIconId;
        public int[] iSethBet = new int[30];
        public int[] iQueenBet = new int[30];
        public sbyte cSethMultipleUp;
        public sbyte cQueenMultipleUp;

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public Seth2GameInfoRecordMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            w.Int32(iGameType);
            w.Int32(iFreeTotalRound);
            w.Int32(iFreeTimes);
            w.Int64(llFreeTotalWin);
            // Each array is checked against its size and then written element by element. The four
            // 30-element int arrays plus the 10-element llRemoveWin account for 130 of the values
            // written.
            WireInit.CheckLength(iResult, 30, "Seth2GameInfoRecordMsg.iResult");
            for (int i = 0; i < 30; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 30, "Seth2GameInfoRecordMsg.iPosFlags");
            for (int i = 0; i < 30; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int64(iRoundWin);
            w.Int64(llSpinWin);
            w.Int32(iFreeGameMultiple);
            w.Int64(llScatterWin);
            WireInit.CheckLength(llRemoveWin, 10, "Seth2GameInfoRecordMsg.llRemoveWin");
            for (int i = 0; i < 10; i++) w.Int64(llRemoveWin[i]);
            w.Int32(iQueenAdd);
            w.Int32(iRandomSeed);
            w.SByte(cSuperFree);
            w.SByte(cSpecialActId);
            w.SByte(cBetLockRound);
            w.Int32(iChangeIconId);
            WireInit.CheckLength(iSethBet, 30, "Seth2GameInfoRecordMsg.iSethBet");
            for (int i = 0; i < 30; i++) w.Int32(iSethBet[i]);
            WireInit.CheckLength(iQueenBet, 30, "Seth2GameInfoRecordMsg.iQueenBet");
            for (int i = 0; i < 30; i++) w.Int32(iQueenBet[i]);
            // These two signed bytes close the layout, and ReadFields also reads them last, after
            // the full iQueenBet array.
            w.SByte(cSethMultipleUp);
            w.SByte(cQueenMultipleUp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Every array is reallocated at its fixed size before being filled, so an array of any
            // other length assigned earlier is discarded on read.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameType = r.Int32();
            iFreeTotalRound = r.Int32();
            iFreeTimes = r.Int32();
            llFreeTotalWin = r.Int64();
            iResult = new int[30];
            for (int i = 0; i < 30; i++) iResult[i] = r.Int32();
            iPosFlags = new int[30];
            for (int i = 0; i < 30; i++) iPosFlags[i] = r.Int32();
            iRoundNum = r.Int32();
            iRoundWin = r.Int64();
            llSpinWin = r.Int64();
            iFreeGameMultiple = r.Int32();
            llScatterWin = r.Int64();
            llRemoveWin = new long[10];
            for (int i = 0; i < 10; i++) llRemoveWin[i] = r.Int64();
            iQueenAdd = r.Int32();
            iRandomSeed = r.Int32();
            cSuperFree = r.SByte();
            cSpecialActId = r.SByte();
            cBetLockRound = r.SByte();
            iChangeIconId = r.Int32();
            iSethBet = new int[30];
            for (int i = 0; i < 30; i++) iSethBet[i] = r.Int32();
            iQueenBet = new int[30];
            for (int i = 0; i < 30; i++) iQueenBet[i] = r.Int32();
            cSethMultipleUp = r.SByte();
            cQueenMultipleUp = r.SByte();
        }
    }
}
