/*
 * Holds the Apple auto-bet result. Both methods handle, in this order, a header, a success flag
 * byte, a failure reason, a round id, a 6-by-6 grid of Int32 values, a 64-bit win and a difficulty
 * level.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientAutoBetResDef : NetMsg
    {
        public const string LuaClass = "AppleClientAutoBetResDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8200;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        /// <summary>
        /// Six rows of six Int32 values, 36 entries in all, each row a separate array.
        /// </summary>
        public int[][] iGridInfo = WireInit.Rows<int[]>(6, () => new int[6]);
        public long llWin;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientAutoBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            // The outer length and each row length are checked separately, because a 6-row table
            // can still hold rows of the wrong size.
            WireInit.CheckLength(iGridInfo, 6, "AppleClientAutoBetResDef.iGridInfo");
            for (int i = 0; i < 6; i++)
            {
                WireInit.CheckLength(iGridInfo[i], 6, "AppleClientAutoBetResDef.iGridInfo");
                for (int _j = 0; _j < 6; _j++)
                {
                    w.Int32(iGridInfo[i][_j]);
                }
            }
            // The Int64 win comes after the grid, so its offset depends on the grid being exactly
            // 36 Int32 values.
            w.Int64(llWin);
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            // Rows are allocated one by one as they are read: iGridInfo[0] is filled with six
            // values before iGridInfo[1] exists.
            iGridInfo = new int[6][];
            for (int i = 0; i < 6; i++)
            {
                iGridInfo[i] = new int[6];
                for (int _j = 0; _j < 6; _j++)
                {
                    iGridInfo[i][_j] = r.Int32();
                }
            }
            llWin = r.Int64();
            iDifficultLevel = r.Int32();
        }
    }
}
