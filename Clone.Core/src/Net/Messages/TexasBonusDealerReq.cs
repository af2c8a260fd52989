/*
 * Request message 0x200C whose payload after the common header is a single long, llJQ; WriteFields
 * and ReadFields handle the header first and then that value.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasBonusDealerReq : NetMsg
    {
        public const string LuaClass = "TexasBonusDealerReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x200C;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public long       llJQ;

        public TexasBonusDealerReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200C;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200C; } }
        /// <summary>
        /// WireHeader returns the live msgHeadInfo field, so after ReadFields it reflects the
        /// header received rather than the one set in the constructor.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llJQ);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llJQ = r.Int64();
        }
    }
}
