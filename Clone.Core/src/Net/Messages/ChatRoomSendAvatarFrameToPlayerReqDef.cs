/*
 * A request carrying a prop ID and a target user ID after a header that the constructor marks as
 * version 3, type 13068. Both WriteFields and ReadFields put iPropID before iUserID. Since both
 * are 32-bit integers, swapping the order on only one side would silently exchange the two values
 * rather than fail.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomSendAvatarFrameToPlayerReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomSendAvatarFrameToPlayerReqDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13068;
        /// <summary>
        /// Written first, ahead of the user ID.
        /// </summary>
        public int iPropID;
        public int iUserID;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomSendAvatarFrameToPlayerReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13068;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iPropID);
            w.Int32(iUserID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iPropID = r.Int32();
            iUserID = r.Int32();
        }

    }
}
