/*
 * A per-user update notice carrying a user ID, a 64-bit fans experience value, and an avatar frame
 * ID with its expiry. These come behind a header that the constructor sets to version 3, type
 * 13065. Both serialization methods follow the order header, iUserID, llFansExp, iAvatarFrameID,
 * iAvatarFrameExpire.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomUserFastUpdateNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomUserFastUpdateNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13065;
        public int iUserID;
        /// <summary>
        /// This is the only 64-bit field; its position between two 32-bit values must stay the same
        /// in both methods.
        /// </summary>
        public long llFansExp;
        public int iAvatarFrameID;
        public int iAvatarFrameExpire;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomUserFastUpdateNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13065;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Int64(llFansExp);
            w.Int32(iAvatarFrameID);
            w.Int32(iAvatarFrameExpire);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // This replaces the header object, so WireHeader returns the received header after a
            // read.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            llFansExp = r.Int64();
            iAvatarFrameID = r.Int32();
            iAvatarFrameExpire = r.Int32();
        }

    }
}
