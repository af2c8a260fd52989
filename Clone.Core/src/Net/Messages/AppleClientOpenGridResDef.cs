/*
 * Holds the Apple open-grid result: a header, a success byte, a failure reason, the row index, a
 * six-entry Int32 row, a ratio, a 64-bit current win and a difficulty level. ReadFields reads each
 * of these back in the order WriteFields writes them.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientOpenGridResDef : NetMsg
    {
        public const string LuaClass = "AppleClientOpenGridResDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8196;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRow;
        /// <summary>
        /// Holds the contents of one six-entry row, in contrast to the full 6-by-6 grids in the
        /// cash-out and auto-bet results.
        /// </summary>
        public int[] iRowInfo = new int[6];
        public int iRatio;
        public long llCurWin;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientOpenGridResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRow);
            // The loop writes exactly six values, and indexing a shorter array would throw
            // IndexOutOfRangeException.
            WireInit.CheckLength(iRowInfo, 6, "AppleClientOpenGridResDef.iRowInfo");
            for (int i = 0; i < 6; i++)
            {
                w.Int32(iRowInfo[i]);
            }
            w.Int32(iRatio);
            // Only llCurWin is 64-bit. It sits between two Int32 values, so its width decides
            // where iDifficultLevel starts.
            w.Int64(llCurWin);
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRow = r.Int32();
            iRowInfo = new int[6];
            for (int i = 0; i < 6; i++)
            {
                iRowInfo[i] = r.Int32();
            }
            iRatio = r.Int32();
            llCurWin = r.Int64();
            iDifficultLevel = r.Int32();
        }
    }
}
