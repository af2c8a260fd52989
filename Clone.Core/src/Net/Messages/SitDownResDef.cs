/*
 * Packs and unpacks the reply to a sit-down request. It holds a header, a result byte, a
 * remaining-table byte, a 32-bit mode and a 64-bit table id. Both wire methods keep the same
 * order, which the peer relies on to find each value.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SitDownResDef : NetMsg
    {
        public const string LuaClass = "SitDownResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4101;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cResult;
        // 坐下结果 0 成功 1 不在场 2 非法操作 3 您的余额不足 9 遗留字段
        public sbyte cTableNumExtra;
        // 留牌局数=该玩家分桌100次后剩余的牌局数
        public int cMode;
        // 匹配方式 0 普通方式 1 自由方式
        public long lTableID;
        // 牌桌的服务器内部编号，用于对局回放

        public SitDownResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4101;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Only the result codes named in the field's note are listed; the code passes any
            // signed byte through unchecked.
            w.SByte(cResult);
            w.SByte(cTableNumExtra);
            // Despite its c prefix, cMode is an int moved with Int32 on both sides. Changing it to
            // a single byte would shift lTableID on the peer.
            w.Int32(cMode);
            w.Int64(lTableID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cResult = r.SByte();
            cTableNumExtra = r.SByte();
            cMode = r.Int32();
            lTableID = r.Int64();
        }
    }
}
