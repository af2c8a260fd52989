/*
 * Encodes the Apple bet result: a header, a one-byte success flag, then three Int32 values for the
 * failure reason, round id and difficulty level. ReadFields reads them back in the same order.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientBetResDef : NetMsg
    {
        public const string LuaClass = "AppleClientBetResDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8194;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Stored as a signed byte and written with one SByte call, so it takes one wire slot and
        /// not the four that the Int32 fields after it take.
        /// </summary>
        public sbyte cSuccess;
        public int iFailedReason;
        public int iRoundID;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientBetResDef()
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
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            // Whatever header arrives replaces the one filled in by the constructor.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iDifficultLevel = r.Int32();
        }
    }
}
