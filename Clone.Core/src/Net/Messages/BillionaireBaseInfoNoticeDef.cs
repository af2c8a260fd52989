/*
 * Carries notice 40976 for the Billionaire slot. It holds a header, a nested SlotBaseInfoBaseCafe,
 * an epic-win grade, a 25-entry result array, respin and diamond counters, a three-entry diamond
 * configuration, the respin win and a one-byte cM1Type. Writing and reading follow the same fixed
 * order. Nested structs are handled by Struct calls, and arrays are sent at their exact sizes.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BillionaireBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "BillionaireBaseInfoNoticeDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        public const ushort MsgID = 40976;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// This uses the Cafe variant of the base-info struct, not the SlotBaseInfoBase used by the
        /// Big Bass notice. The name passed to Struct in WriteFields and the type passed to Struct
        /// in ReadFields must both match it.
        /// </summary>
        public SlotBaseInfoBaseCafe baseInfo = new SlotBaseInfoBaseCafe();
        public int iEpicWinGrade;
        public int[] iResult = new int[25];   // int[GetMaxNum()]: 25
        public int iRoundNum;
        public int iRespinTimeLeft;
        public int iBillionairePos;
        public int iBillionaireSize;
        public int iDiamondNum;
        public int[] iDiamondConfig = new int[3];   // int[GetMaxNum()]: 3
        public long llRespinWin;
        public sbyte cM1Type;

        public BillionaireBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40976;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBaseCafe");
            w.Int32(iEpicWinGrade);
            // Exactly 25 Int32 results are sent, indices 0 through 24, followed by the five scalar
            // counters.
            WireInit.CheckLength(iResult, 25, "BillionaireBaseInfoNoticeDef.iResult");
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                w.Int32(iResult[_i0]);
            }
            w.Int32(iRoundNum);
            w.Int32(iRespinTimeLeft);
            w.Int32(iBillionairePos);
            w.Int32(iBillionaireSize);
            w.Int32(iDiamondNum);
            WireInit.CheckLength(iDiamondConfig, 3, "BillionaireBaseInfoNoticeDef.iDiamondConfig");
            for (int _i0 = 0; _i0 < 3; _i0++)
            {
                w.Int32(iDiamondConfig[_i0]);
            }
            w.Int64(llRespinWin);
            // cM1Type is the last value and the only single signed byte, so it is limited to -128
            // through 127.
            w.SByte(cM1Type);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBaseCafe>(new SlotBaseInfoBaseCafe());
            iEpicWinGrade = r.Int32();
            iResult = new int[25];
            for (int _i0 = 0; _i0 < 25; _i0++)
            {
                iResult[_i0] = r.Int32();
            }
            iRoundNum = r.Int32();
            iRespinTimeLeft = r.Int32();
            iBillionairePos = r.Int32();
            iBillionaireSize = r.Int32();
            iDiamondNum = r.Int32();
            iDiamondConfig = new int[3];
            for (int _i0 = 0; _i0 < 3; _i0++)
            {
                iDiamondConfig[_i0] = r.Int32();
            }
            llRespinWin = r.Int64();
            cM1Type = r.SByte();
        }
    }
}
