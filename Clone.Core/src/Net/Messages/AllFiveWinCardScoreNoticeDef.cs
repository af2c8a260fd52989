/*
 * Encodes a short server notice: the standard header followed by two signed bytes, cPos then
 * cScore, which ReadFields reads back in that order.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AllFiveWinCardScoreNoticeDef : NetMsg
    {
        public const string LuaClass = "AllFiveWinCardScoreNoticeDef";
        public const string LuaModule = "AllFiveMsgs.lua";
        public const ushort MsgID = 8458;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        public sbyte cScore;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AllFiveWinCardScoreNoticeDef()
        {
            // Set here so a message built for sending already identifies itself in its header. A
            // received message takes its header from ReadFields instead.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cScore);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cScore = r.SByte();
        }
    }
}
