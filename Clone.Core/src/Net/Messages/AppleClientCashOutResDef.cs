/*
 * Holds the Apple cash-out result. Both methods handle, in this order, a header, a success byte, a
 * failure reason, a round id, a 6-by-6 Int32 grid and a 64-bit win. It has the same layout as the
 * auto-bet result without the trailing difficulty level, so code shared between the two must not
 * assume that field is present.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientCashOutResDef : NetMsg
    {
        public const string LuaClass = "AppleClientCashOutResDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8198;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int[][] iGridInfo = WireInit.Rows<int[]>(6, () => new int[6]);
        public long llWin;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientCashOutResDef()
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
            // The grid is written in row-major order, so iGridInfo[3][2] is value 3 * 6 + 2 = 20
            // (zero-based) of the 36.
            WireInit.CheckLength(iGridInfo, 6, "AppleClientCashOutResDef.iGridInfo");
            for (int i = 0; i < 6; i++)
            {
                WireInit.CheckLength(iGridInfo[i], 6, "AppleClientCashOutResDef.iGridInfo");
                for (int _j = 0; _j < 6; _j++)
                {
                    w.Int32(iGridInfo[i][_j]);
                }
            }
            // llWin is the last field here. Appending a field would need matching lines at the end
            // of both methods.
            w.Int64(llWin);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            // A new outer array and new rows are built on every read, so arrays taken from an
            // earlier read are left untouched.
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
        }
    }
}
