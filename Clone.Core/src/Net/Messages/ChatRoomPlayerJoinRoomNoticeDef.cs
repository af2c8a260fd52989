/*
 * Carries one user ID as a network message. WriteFields emits the shared MsgHeadDef header
 * followed by iUserID, and ReadFields consumes them in that same order. The constructor stamps the
 * header with version 3 and message type 13060, which matches MsgID.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomPlayerJoinRoomNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomPlayerJoinRoomNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13060;
        public int iUserID;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomPlayerJoinRoomNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13060;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // This assigns a fresh header object, so after a read WireHeader reports the received
            // values instead of the ones set by the constructor.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
        }

    }
}
