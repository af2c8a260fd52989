/*
 * A room update notice: a room ID followed by three 64-bit values, behind a header that the
 * constructor marks as version 3, type 13064. The write and read methods handle the header,
 * iRoomID, llDayGiftValue, ll7DayGiftValue and llClubExp in that fixed order, so both methods must
 * change together.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomFastUpdateNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomFastUpdateNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13064;
        /// <summary>
        /// This is the only 32-bit field; the other three are written and read as Int64.
        /// </summary>
        public int iRoomID;
        public long llDayGiftValue;
        public long ll7DayGiftValue;
        public long llClubExp;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRoomFastUpdateNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13064;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoomID);
            w.Int64(llDayGiftValue);
            w.Int64(ll7DayGiftValue);
            w.Int64(llClubExp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Because the header object is replaced here, WireHeader afterwards returns what
            // arrived on the wire.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoomID = r.Int32();
            llDayGiftValue = r.Int64();
            ll7DayGiftValue = r.Int64();
            llClubExp = r.Int64();
        }

    }
}
