/*
 * Packs and unpacks a notice that an account was topped up. It holds a header, the seat position,
 * the 64-bit amount added, and the VIP level and experience. WriteFields and ReadFields share one
 * field order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SynAccountNoticeDef : NetMsg
    {
        public const string LuaClass = "SynAccountNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4119;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        // 位置
        public long llAddJQ;
        // 本次充值到账的游戏币
        public int iVipLv;
        // vip等级
        public int iVipExp;
        // vip经验值

        public SynAccountNoticeDef()
        {
            // The header type set here matches MsgID, so a sender only fills the four body fields.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4119;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            // The amount is 64-bit while the VIP values after it are 32-bit. The read side must
            // use Int64 then two Int32 calls in this exact order.
            w.Int64(llAddJQ);
            w.Int32(iVipLv);
            w.Int32(iVipExp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            llAddJQ = r.Int64();
            iVipLv = r.Int32();
            iVipExp = r.Int32();
        }
    }
}
