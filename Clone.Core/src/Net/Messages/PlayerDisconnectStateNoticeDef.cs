/*
 * Packs and unpacks a short notice of a header followed by two signed bytes, a seat position and
 * an offline state. Read and write use the same field order, so any change must be made in both
 * methods together.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PlayerDisconnectStateNoticeDef : NetMsg
    {
        public const string LuaClass = "PlayerDisconnectStateNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4129;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        // 座位号
        public sbyte cState;
        // 离线状态

        public PlayerDisconnectStateNoticeDef()
        {
            // Both header values are set here, so a freshly built notice already carries its own
            // type; MsgID and this iMsgType must stay equal.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4129;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cState);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reading replaces the header object, so any reference to the old msgHeadInfo taken
            // before the read will not see the received values.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cState = r.SByte();
        }
    }
}
