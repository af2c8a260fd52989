/*
 * Encodes the Apple open-grid request: a header followed by four Int32 values, namely the round
 * id, row, column and difficulty level, in the same order in both methods.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientOpenGridReqDef : NetMsg
    {
        public const string LuaClass = "AppleClientOpenGridReqDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8195;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;
        /// <summary>
        /// Row and column go on the wire as separate Int32 values, row first. Swapping them on one
        /// side would swap the cell coordinates on the other.
        /// </summary>
        public int iRow;
        public int iCol;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientOpenGridReqDef()
        {
            // The header is stamped at construction, so callers only set the four body fields
            // before sending.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
            w.Int32(iRow);
            w.Int32(iCol);
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
            iRow = r.Int32();
            iCol = r.Int32();
            iDifficultLevel = r.Int32();
        }
    }
}
