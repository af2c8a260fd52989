/*
 * Encodes a Big Bass slot result: a header followed by four Int32 values, the hit buff, free-spin
 * count, fisherman ratio and fisherman count, in the same order in both methods.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BigBassBonusResDef : NetMsg
    {
        public const string LuaClass = "BigBassBonusResDef";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 40979;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iHitBuff;
        public int iFreeTimes;
        public int iFishManRatio;
        public int iFishManCounts;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public BigBassBonusResDef()
        {
            // Stamped here so the outgoing header carries MsgID. A received message takes its
            // header from ReadFields instead.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // All four body fields are Int32, so after the header the body is always four values
            // long. Reordering them on one side would swap meanings without any length change to
            // reveal it.
            w.Int32(iHitBuff);
            w.Int32(iFreeTimes);
            w.Int32(iFishManRatio);
            w.Int32(iFishManCounts);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iHitBuff = r.Int32();
            iFreeTimes = r.Int32();
            iFishManRatio = r.Int32();
            iFishManCounts = r.Int32();
        }
    }
}
