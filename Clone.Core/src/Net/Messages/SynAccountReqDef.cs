/*
 * Packs and unpacks an account-sync request that carries an order number as a fixed-width string
 * after the header. Both wire methods use the same width.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SynAccountReqDef : NetMsg
    {
        public const string LuaClass = "SynAccountReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4118;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public string cOrderNum = "";
        // 订单号

        public SynAccountReqDef()
        {
            // The header is preset with version 3 and a type matching MsgID, so only cOrderNum
            // must be supplied.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4118;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Width 52 appears in both WriteFields and ReadFields and must change in both.
            // cOrderNum defaults to the empty string, so an unset order number is not null.
            w.Str(cOrderNum, 52);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cOrderNum = r.Str(52);
        }
    }
}
