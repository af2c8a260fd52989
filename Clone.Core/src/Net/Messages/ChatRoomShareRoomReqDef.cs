/*
 * A request message whose payload is only the shared header, which the constructor sets to version
 * 3 and type 13071. WriteFields emits that header. ReadFields replaces the header object with a
 * freshly read one, so after a read WireHeader reports the received version and type, not the
 * constructor's.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomShareRoomReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomShareRoomReqDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13071;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomShareRoomReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13071;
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
