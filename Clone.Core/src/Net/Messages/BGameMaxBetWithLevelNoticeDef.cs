/*
 * Carries notice 4192: a header, an open flag, four 30-slot arrays and one 64-bit scalar, moved to
 * and from the wire. WriteFields emits the header, then cIsOpen, llExp, iMaxBetIndex,
 * llExpPreSpin, llHistoryMaxGold and iHistoryMaxGoldMaxBetIndex, and ReadFields consumes them in
 * the same order. The two methods share only the public fields. A change to one field's type,
 * count or position must be made in both, or every later value lands at the wrong offset.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BGameMaxBetWithLevelNoticeDef : NetMsg
    {
        public const string LuaClass = "BGameMaxBetWithLevelNoticeDef";
        public const string LuaModule = "BillionaireMsgs.lua";
        /// <summary>
        /// The constructor stores this same number in the header's iMsgType, but the two are set
        /// separately, so changing one leaves the other as it was.
        /// </summary>
        public const ushort MsgID = 4192;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int cIsOpen;
        public long[] llExp = new long[30];   // long[GetMaxNum()]: 30
        public int[] iMaxBetIndex = new int[30];   // int[GetMaxNum()]: 30
        public long llExpPreSpin;
        public long[] llHistoryMaxGold = new long[30];   // long[GetMaxNum()]: 30
        public int[] iHistoryMaxGoldMaxBetIndex = new int[30];   // int[GetMaxNum()]: 30

        public BGameMaxBetWithLevelNoticeDef()
        {
            // These defaults hold only for locally built messages. ReadFields replaces msgHeadInfo
            // with a freshly read MsgHeadDef, so a received message keeps the version and type
            // that came over the wire.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4192;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(cIsOpen);
            WireInit.CheckLength(llExp, 30, "BGameMaxBetWithLevelNoticeDef.llExp");
            // Writes exactly 30 values, indices 0 to 29. Entries past index 29 are never sent.
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                w.Int64(llExp[_i0]);
            }
            WireInit.CheckLength(iMaxBetIndex, 30, "BGameMaxBetWithLevelNoticeDef.iMaxBetIndex");
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                w.Int32(iMaxBetIndex[_i0]);
            }
            w.Int64(llExpPreSpin);
            WireInit.CheckLength(llHistoryMaxGold, 30, "BGameMaxBetWithLevelNoticeDef.llHistoryMaxGold");
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                w.Int64(llHistoryMaxGold[_i0]);
            }
            WireInit.CheckLength(iHistoryMaxGoldMaxBetIndex, 30, "BGameMaxBetWithLevelNoticeDef.iHistoryMaxGoldMaxBetIndex");
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                w.Int32(iHistoryMaxGoldMaxBetIndex[_i0]);
            }
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cIsOpen = r.Int32();
            // Allocates new arrays instead of filling the existing ones, so references taken
            // before ReadFields still see the old contents.
            llExp = new long[30];
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                llExp[_i0] = r.Int64();
            }
            iMaxBetIndex = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                iMaxBetIndex[_i0] = r.Int32();
            }
            llExpPreSpin = r.Int64();
            llHistoryMaxGold = new long[30];
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                llHistoryMaxGold[_i0] = r.Int64();
            }
            iHistoryMaxGoldMaxBetIndex = new int[30];
            for (int _i0 = 0; _i0 < 30; _i0++)
            {
                iHistoryMaxGoldMaxBetIndex[_i0] = r.Int32();
            }
        }
    }
}
