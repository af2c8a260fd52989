/*
 * Carries a sender's user ID and a 64-bit gold amount as a network message; the constructor marks
 * its header as version 3, type 13086. WriteFields and ReadFields handle the header, iSendUserID
 * and llGoldNum in the same order, so any new field must be added at the same position in both
 * methods.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomReceiveGoldNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomReceiveGoldNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13086;
        public int iSendUserID;
        /// <summary>
        /// It is written with Int64, so amounts beyond the int range survive the round trip.
        /// </summary>
        public long llGoldNum;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomReceiveGoldNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13086;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iSendUserID);
            w.Int64(llGoldNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iSendUserID = r.Int32();
            llGoldNum = r.Int64();
        }

    }
}
