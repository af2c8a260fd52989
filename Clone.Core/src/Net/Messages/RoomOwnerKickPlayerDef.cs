/*
 * Packs and unpacks a room owner's kick request, made of a header and the seat position of the
 * player to remove. The read and write methods mirror each other.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RoomOwnerKickPlayerDef : NetMsg
    {
        public const string LuaClass = "RoomOwnerKickPlayerDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4127;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cKickPos;
        // 被你踢出去玩家的位置

        public RoomOwnerKickPlayerDef()
        {
            // The constructor sets version 3 and a type equal to MsgID, so only cKickPos needs
            // filling before sending.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4127;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cKickPos);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The seat is a signed byte read straight after the header, in the same place
            // WriteFields puts it.
            cKickPos = r.SByte();
        }
    }
}
