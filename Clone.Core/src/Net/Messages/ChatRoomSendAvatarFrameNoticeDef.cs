/*
 * A notice naming a sender, a receiver and a prop ID as three 32-bit integers, after a header that
 * the constructor sets to version 3, type 13083. The write and read methods handle the header and
 * then iSendUserID, iReceiveUserID and iPropID, in that order.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomSendAvatarFrameNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomSendAvatarFrameNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13083;
        public int iSendUserID;
        public int iReceiveUserID;
        public int iPropID;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomSendAvatarFrameNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13083;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iSendUserID);
            w.Int32(iReceiveUserID);
            w.Int32(iPropID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reading the header first keeps the stream position aligned with WriteFields, which
            // emits the header before the three IDs.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iSendUserID = r.Int32();
            iReceiveUserID = r.Int32();
            iPropID = r.Int32();
        }

    }
}
