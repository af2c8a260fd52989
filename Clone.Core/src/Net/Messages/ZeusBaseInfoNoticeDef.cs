// =====================================================================
// THIS FILE IS GENERATED - DO NOT EDIT BY HAND.
//
// Source:  Message/ZeusSlotMsg.lua
//
// Unmodeled fields and messages report a WireFormatException when used.
// =====================================================================
using System;
using System.Collections.Generic;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ZeusBaseInfoNoticeDef : NetMsg
    {
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        public int[] szResult = new int[30];
        public int[] szPosItems = new int[30];
        public int iRoundNum = default;
        public long lRoundWin = default;
        public int iRoundMultiple = default;
        public long lSpinWin = default;
        public int iSpinMultiple = default;
        public int iFreeGameMultiple = default;
        public int iPrizeNoteCount = default;
        public int iEpicWinGrade = default;
        public List<ZeusPrizeNote> prizeNoteArr = new List<ZeusPrizeNote>();
        public const string LuaClass = "ZeusBaseInfoNoticeDef";
        public const string LuaModule = "ZeusSlotMsg.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public const ushort MsgID = 40980;
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public ZeusBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            WireInit.CheckLength(szResult, 30, "ZeusBaseInfoNoticeDef.szResult");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(szResult[i]);
            }
            WireInit.CheckLength(szPosItems, 30, "ZeusBaseInfoNoticeDef.szPosItems");
            for (int i = 0; i < 30; i++)
            {
                w.Int32(szPosItems[i]);
            }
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
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            szResult = new int[30];
            for (int i = 0; i < 30; i++)
            {
                szResult[i] = r.Int32();
            }
            szPosItems = new int[30];
            for (int i = 0; i < 30; i++)
            {
                szPosItems[i] = r.Int32();
            }
            iRoundNum = r.Int32();
            lRoundWin = r.Int64();
            iRoundMultiple = r.Int32();
            lSpinWin = r.Int64();
            iSpinMultiple = r.Int32();
            iFreeGameMultiple = r.Int32();
            iPrizeNoteCount = r.Int32();
            iEpicWinGrade = r.Int32();
        }

        public const string LuaCustomStream = "lua/ZeusSlotMsg.lua:40";

        public int[] BigWinGradesAfterRead()
        {
            int[] p = baseInfo.iBigWinGrade;
            int[] @out = new int[p.Length + 1];
            Array.Copy(p, @out, p.Length);
            @out[p.Length] = iEpicWinGrade;
            return @out;
        }

        protected internal override void ReadTrailer(WireReader r)
        {
            bool done = false;
            ReadTrailerPort(r, ref done);
            if (!done)
            {
                throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
            }
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            bool done = false;
            WriteTrailerPort(w, ref done);
            if (!done)
            {
                throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
            }
        }

        private void ReadTrailerPort(WireReader r, ref bool done)
        {
            prizeNoteArr = TrailerList.Read<ZeusPrizeNote>(r, iPrizeNoteCount);
            done = true;
            return;
        }

        private void WriteTrailerPort(WireWriter w, ref bool done)
        {
            TrailerList.Write<ZeusPrizeNote>(w, prizeNoteArr, iPrizeNoteCount, LuaClass);
            done = true;
            return;
        }
    }
}
