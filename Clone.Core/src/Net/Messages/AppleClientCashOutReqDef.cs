/*
 * Encodes the Apple cash-out request, which is just the standard header followed by one Int32
 * round id.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientCashOutReqDef : NetMsg
    {
        public const string LuaClass = "AppleClientCashOutReqDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8197;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientCashOutReqDef()
        {
            // Filled in at construction so the header already carries MsgID before the round id is
            // set and the message is written.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }
}
