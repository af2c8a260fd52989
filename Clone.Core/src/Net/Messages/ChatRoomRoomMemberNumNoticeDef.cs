/*
 * A notice carrying three member counts as 32-bit integers after a header that the constructor
 * marks as version 3, type 13085. WriteFields and ReadFields both handle the header, then
 * iMemberNum, iAdminNum and iVCNum, in that order.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomMemberNumNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomMemberNumNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13085;
        public int iMemberNum;
        public int iAdminNum;
        public int iVCNum;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRoomMemberNumNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13085;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iMemberNum);
            w.Int32(iAdminNum);
            w.Int32(iVCNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The header is read first into a new object, and the three counts follow in the same
            // sequence WriteFields uses. Adding a count means adding it at the same position in
            // both methods.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iMemberNum = r.Int32();
            iAdminNum = r.Int32();
            iVCNum = r.Int32();
        }
    }
}
