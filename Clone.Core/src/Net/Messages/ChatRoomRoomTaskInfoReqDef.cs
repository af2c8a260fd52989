/*
 * A request message with no payload beyond the shared header, which the constructor sets to
 * version 3 and type 13079 to match MsgID. WriteFields and ReadFields therefore touch only the
 * header. ReadFields replaces the header object with the one it reads.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomTaskInfoReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomTaskInfoReqDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13079;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRoomTaskInfoReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13079;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
        }
    }
}
