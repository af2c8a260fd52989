/*
 * Defines the Seth2 info notice, wire id 40978, whose body matches Seth2GameInfoRecordMsg field
 * for field. The body runs: header, game type and free-round counters, the 30-element result and
 * position arrays, round and spin wins, remove wins, bet arrays and two multiple-up bytes.
 * WriteFields and ReadFields traverse the fields in identical order, so the pair must be edited
 * together and kept in step with the peer's layout. The array lengths of 30 and 10 are fixed parts
 * of the format.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>Seth2InfoNoticeDef outProto (wire 40978). 1:1 Lua module "Seth2Msgs.lua".</summary>
    public sealed class Seth2InfoNoticeDef : NetMsg
    {
        public const string LuaClass = "Seth2InfoNoticeDef";
        public const string LuaModule = "Seth2Msgs.lua";
        /// <summary>
        /// The constructor sets this id into the header's iMsgType. The body layout alone matches
        /// Seth2GameInfoRecordMsg.
        /// </summary>
        public const ushort MsgID = 40978; // 0xA012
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

        /// <summary>
        /// Returns the current msgHeadInfo field. After ReadFields it therefore yields the newly
        /// read header rather than the one built by the constructor.
        /// </summary>
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public Seth2InfoNoticeDef()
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
            WireInit.CheckLength(iResult, 30, "Seth2InfoNoticeDef.iResult");
            for (int i = 0; i < 30; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 30, "Seth2InfoNoticeDef.iPosFlags");
            for (int i = 0; i < 30; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int64(iRoundWin);
            w.Int64(llSpinWin);
            w.Int32(iFreeGameMultiple);
            w.Int64(llScatterWin);
            // llRemoveWin has 10 slots rather than 30. If that size changes, the length check here
            // and the 10-iteration loops in both methods must change together.
            WireInit.CheckLength(llRemoveWin, 10, "Seth2InfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 10; i++) w.Int64(llRemoveWin[i]);
            w.Int32(iQueenAdd);
            w.Int32(iRandomSeed);
            w.SByte(cSuperFree);
            w.SByte(cSpecialActId);
            w.SByte(cBetLockRound);
            w.Int32(iChangeIconId);
            WireInit.CheckLength(iSethBet, 30, "Seth2InfoNoticeDef.iSethBet");
            for (int i = 0; i < 30; i++) w.Int32(iSethBet[i]);
            WireInit.CheckLength(iQueenBet, 30, "Seth2InfoNoticeDef.iQueenBet");
            for (int i = 0; i < 30; i++) w.Int32(iQueenBet[i]);
            w.SByte(cSethMultipleUp);
            w.SByte(cQueenMultipleUp);
        }

        /// <summary>
        /// Reads in exactly the order WriteFields writes. For example, iRoundNum is read as Int32
        /// immediately after the 60 Int32 values of iResult and iPosFlags, and a mismatch in any
        /// width would misalign every later field.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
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
