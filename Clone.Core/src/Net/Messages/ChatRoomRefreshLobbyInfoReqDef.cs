/*
 * A request message that carries a single iType integer after the shared header. The constructor
 * sets header version 3 and type 13083 to match MsgID. Writing and reading both go through the
 * header first and then iType, in identical order.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRefreshLobbyInfoReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRefreshLobbyInfoReqDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13083;
        public int iType;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRefreshLobbyInfoReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13083;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            // iType is read only after the header has been consumed, mirroring WriteFields;
            // swapping the order would misread the stream.
            iType = r.Int32();
        }

    }
}
