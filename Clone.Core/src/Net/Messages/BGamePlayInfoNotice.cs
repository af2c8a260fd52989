/*
 * Carries notice 4200: a header followed by two 64-bit totals, llTotalPlay then llHistoryMaxGold,
 * serialised in that fixed order in both directions.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BGamePlayInfoNotice : NetMsg
    {
        public const string LuaClass = "BGamePlayInfoNotice";
        public const string LuaModule = "BillionaireMsgs.lua";
        public const ushort MsgID = 4200;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public long llTotalPlay;
        public long llHistoryMaxGold;

        public BGamePlayInfoNotice()
        {
            // The header defaults apply to messages built locally. ReadFields overwrites
            // msgHeadInfo with the header read off the wire.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4200;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Both totals are Int64, so swapping their order here or in ReadFields would not fail
            // but would silently exchange the two values.
            w.Int64(llTotalPlay);
            w.Int64(llHistoryMaxGold);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llTotalPlay = r.Int64();
            llHistoryMaxGold = r.Int64();
        }
    }
}
