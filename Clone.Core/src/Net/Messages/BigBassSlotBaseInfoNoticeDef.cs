/*
 * Carries notice 40980 for the Big Bass slot: a header, a nested SlotBaseInfoBase, two Int32 state
 * values, nine fish ratios, a 10 by 4 item-ratio table and an epic-win grade. Nested structs go
 * through the writer's and reader's Struct calls, while the arrays are emitted inline at fixed
 * sizes. ReadFields follows WriteFields field for field.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BigBassSlotBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "BigBassSlotBaseInfoNoticeDef";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 40980;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        public int iFishManCounts;
        public int iBuffState;
        public int[] iFishRatio = new int[9];   // int[GetMaxNum()]: 9
        /// <summary>
        /// Initialised through WireInit.Rows with a count of 10 and a factory that returns a new
        /// 4-element array.
        /// </summary>
        public int[][] iItemRatio = WireInit.Rows<int[]>(10, () => new int[4]);   // int[GetMaxNum()]: 10, int[GetMaxNum()]: 4
        public int iEpicWinGrade;

        public BigBassSlotBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            w.Int32(iFishManCounts);
            w.Int32(iBuffState);
            WireInit.CheckLength(iFishRatio, 9, "BigBassSlotBaseInfoNoticeDef.iFishRatio");
            for (int _i0 = 0; _i0 < 9; _i0++)
            {
                w.Int32(iFishRatio[_i0]);
            }
            WireInit.CheckLength(iItemRatio, 10, "BigBassSlotBaseInfoNoticeDef.iItemRatio");
            // The table goes out row by row, with each row checked on its own. Element [r][c]
            // lands at position r*4+c among the 40 values, so [2][1] is value 9, counting from 0.
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                WireInit.CheckLength(iItemRatio[_i0], 4, "BigBassSlotBaseInfoNoticeDef.iItemRatio");
                for (int _i1 = 0; _i1 < 4; _i1++)
                {
                    w.Int32(iItemRatio[_i0][_i1]);
                }
            }
            w.Int32(iEpicWinGrade);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iFishManCounts = r.Int32();
            iBuffState = r.Int32();
            iFishRatio = new int[9];
            for (int _i0 = 0; _i0 < 9; _i0++)
            {
                iFishRatio[_i0] = r.Int32();
            }
            // Rebuilds the jagged table from scratch, allocating each 4-element row before filling
            // it.
            iItemRatio = new int[10][];
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                iItemRatio[_i0] = new int[4];
                for (int _i1 = 0; _i1 < 4; _i1++)
                {
                    iItemRatio[_i0][_i1] = r.Int32();
                }
            }
            iEpicWinGrade = r.Int32();
        }
    }
}
