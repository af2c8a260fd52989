/*
 * Carries an Apple notice: a header, a nested SlotBaseInfoBase block, round and state integers, a
 * 6-by-6 grid of Int32 ids, then three more Int32 values. Nested blocks go through w.Struct and
 * r.Struct, while scalars and the grid are written inline. Both methods visit the fields in
 * identical order so the byte layout matches on each side.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "AppleBaseInfoNoticeDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 40980;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The @ prefix is required because base is a C# keyword. The name passed to w.Struct is
        /// the type name, not this field name.
        /// </summary>
        public SlotBaseInfoBase @base = new SlotBaseInfoBase();
        public int iRoundID;
        public int iGameState;
        public int[][] iOpenGridID = WireInit.Rows<int[]>(6, () => new int[6]);
        public int iEpicWinGrade;
        public int iBetIndex;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            w.Int32(iGameState);
            // Thirty-six values follow in row-major order, so iOpenGridID[5][5] is the last one,
            // value 35 (zero-based).
            WireInit.CheckLength(iOpenGridID, 6, "AppleBaseInfoNoticeDef.iOpenGridID");
            for (int i = 0; i < 6; i++)
            {
                WireInit.CheckLength(iOpenGridID[i], 6, "AppleBaseInfoNoticeDef.iOpenGridID");
                for (int _j = 0; _j < 6; _j++)
                {
                    w.Int32(iOpenGridID[i][_j]);
                }
            }
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The nested block is read into a new SlotBaseInfoBase, and whatever r.Struct returns
            // replaces the field.
            @base = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iOpenGridID = new int[6][];
            for (int i = 0; i < 6; i++)
            {
                iOpenGridID[i] = new int[6];
                for (int _j = 0; _j < 6; _j++)
                {
                    iOpenGridID[i][_j] = r.Int32();
                }
            }
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
            iDifficultLevel = r.Int32();
        }
    }
}
