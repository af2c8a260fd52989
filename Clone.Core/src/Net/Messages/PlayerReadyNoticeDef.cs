/*
 * Packs and unpacks a ready notice holding only a header and one signed byte, the table sequence
 * value. Its read and write methods mirror each other field for field.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PlayerReadyNoticeDef : NetMsg
    {
        public const string LuaClass = "PlayerReadyNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4099;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cTableNumExtra;
        // 牌桌的序列号

        public PlayerReadyNoticeDef()
        {
            // The constructor fills the header, so the only field a sender must set is
            // cTableNumExtra.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4099;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cTableNumExtra);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Reading reassigns msgHeadInfo from the reader before the single body byte, the same
            // order WriteFields uses.
            cTableNumExtra = r.SByte();
        }
    }
}
