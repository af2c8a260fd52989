/*
 * A user information notice built from a header, a user ID and two nested records,
 * ChatRoomUserCommonInfoDef and ChatRoomUserRoomInfoDef. WriteFields hands each record to
 * w.Struct, and ReadFields reads each into a new instance in the same order, so the nested
 * records' own field order defines the rest of the message. The constructor sets header version 3
 * and type 13056.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomUserInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomUserInfoNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13056;
        public int iUserID;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Both nested records are created up front so that writing a fresh notice has objects to
        /// serialize; a read replaces them.
        /// </summary>
        public ChatRoomUserCommonInfoDef stCommonInfo = new ChatRoomUserCommonInfoDef();
        public ChatRoomUserRoomInfoDef stRoomInfo = new ChatRoomUserRoomInfoDef();
        public ChatRoomUserInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13056;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Struct(stCommonInfo, "ChatRoomUserCommonInfoDef");
            w.Struct(stRoomInfo, "ChatRoomUserRoomInfoDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            stCommonInfo = r.Struct(new ChatRoomUserCommonInfoDef());
            stRoomInfo = r.Struct(new ChatRoomUserRoomInfoDef());
        }
    }
}
