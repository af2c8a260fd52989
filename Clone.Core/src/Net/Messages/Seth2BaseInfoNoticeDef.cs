/*
 * Carries a Seth2 base-info notice. WriteFields emits the header, then the nested
 * SlotBaseInfoBase, then every scalar and array in one fixed order, and ReadFields consumes them
 * in that same order, so the two methods must change together. The scalar and array values carry
 * no names or counts in these calls, so their order and widths alone define the layout. Inserting,
 * removing or reordering a field shifts everything after it for the peer. Each array is sent at
 * its full fixed length, so the array sizes are part of the format too.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>Seth2BaseInfoNoticeDef outProto (wire 40976). 1:1 Lua module "Seth2Msgs.lua".</summary>
    public sealed class Seth2BaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "Seth2BaseInfoNoticeDef";
        public const string LuaModule = "Seth2Msgs.lua";
        /// <summary>
        /// The constructor also copies this id into the header's iMsgType.
        /// </summary>
        public const ushort MsgID = 40976; // 0xA010
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        /// <summary>
        /// Fixed at 30 elements. WriteFields checks the length against 30 and writes exactly 30
        /// values, and ReadFields always allocates a fresh 30-element array.
        /// </summary>
        public int[] iResult = new int[30];
        public int[] iPosFlags = new int[30];
        public int iRoundNum;
        public long llRoundWin;
        public long llSpinWin;
        public int iFreeGameMultiple;
        public int iEpicWinGrade;
        public long[] llRemoveWin = new long[10];
        public int iQueenAdd;
        public int iRandomSeed;
        public sbyte cSuperFree;
        public sbyte cSpecialActId;
        public sbyte cBetLockRound;
        public int iChangeIconId;
        public int[] iSethBet = new int[30];
        public int[] iQueenBet = new int[30];

        public override MsgHeadDef WireHeader => msgHeadInfo;

        public Seth2BaseInfoNoticeDef()
        {
            // Presets the outgoing header, so a message built with new already carries version 3
            // and this message's id without the caller setting them.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, MsgHeadDef.LuaClass);
            // The nested struct goes straight after the header and before iResult, so its own
            // field layout is part of this message's layout.
            w.Struct(baseInfo, SlotBaseInfoBase.LuaClass);
            WireInit.CheckLength(iResult, 30, "Seth2BaseInfoNoticeDef.iResult");
            for (int i = 0; i < 30; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 30, "Seth2BaseInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 30; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int64(llRoundWin);
            w.Int64(llSpinWin);
            w.Int32(iFreeGameMultiple);
            w.Int32(iEpicWinGrade);
            WireInit.CheckLength(llRemoveWin, 10, "Seth2BaseInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 10; i++) w.Int64(llRemoveWin[i]);
            w.Int32(iQueenAdd);
            w.Int32(iRandomSeed);
            w.SByte(cSuperFree);
            w.SByte(cSpecialActId);
            w.SByte(cBetLockRound);
            w.Int32(iChangeIconId);
            WireInit.CheckLength(iSethBet, 30, "Seth2BaseInfoNoticeDef.iSethBet");
            for (int i = 0; i < 30; i++) w.Int32(iSethBet[i]);
            WireInit.CheckLength(iQueenBet, 30, "Seth2BaseInfoNoticeDef.iQueenBet");
            for (int i = 0; i < 30; i++) w.Int32(iQueenBet[i]);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Replaces the header and every array with new instances rather than filling the
            // existing ones, so references taken before a read keep the old data.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iResult = new int[30];
            for (int i = 0; i < 30; i++) iResult[i] = r.Int32();
            iPosFlags = new int[30];
            for (int i = 0; i < 30; i++) iPosFlags[i] = r.Int32();
            iRoundNum = r.Int32();
            llRoundWin = r.Int64();
            llSpinWin = r.Int64();
            iFreeGameMultiple = r.Int32();
            iEpicWinGrade = r.Int32();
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
        }
    }
}
