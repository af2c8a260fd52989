/*
 * Packs and unpacks a room owner's start-game message that carries nothing but the header.
 * WriteFields and ReadFields each handle that one struct, so the whole message is its version and
 * type.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RoomOwnerStartGameDef : NetMsg
    {
        public const string LuaClass = "RoomOwnerStartGameDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4128;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public RoomOwnerStartGameDef()
        {
            // With no body fields, these two header values are the entire content the peer
            // receives.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4128;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
