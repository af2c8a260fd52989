/*
 * Encodes the Apple bet request: a header, then an Int32 gear index, an Int64 bet and an Int32
 * difficulty level, written and read in that order.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientBetReqDef : NetMsg
    {
        public const string LuaClass = "AppleClientBetReqDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8201;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGearIndex;
        /// <summary>
        /// This is the only 64-bit field. Its width must match in both methods, or iDifficultLevel
        /// would be read from the wrong bytes.
        /// </summary>
        public long iBetGold;
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientBetReqDef()
        {
            // Setting the header here means a new request needs only its body fields assigned
            // before it is written.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iDifficultLevel = r.Int32();
        }
    }
}
