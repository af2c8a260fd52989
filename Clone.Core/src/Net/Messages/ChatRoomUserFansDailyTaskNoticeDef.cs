/*
 * A notice reporting a day-of-year value, four 32-bit experience counters and a 64-bit current
 * total, behind a header that the constructor marks as version 3, type 13058. WriteFields and
 * ReadFields handle them in one fixed order: header, sDayOfYear, iMicExp, iChatExp, iShareExp,
 * iGiftExp, llCurExp.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomUserFansDailyTaskNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomUserFansDailyTaskNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13058;
        /// <summary>
        /// This value is 16 bits on the wire, covering -32768 to 32767.
        /// </summary>
        public short sDayOfYear;
        public int iMicExp;
        public int iChatExp;
        public int iShareExp;
        public int iGiftExp;
        public long llCurExp;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomUserFansDailyTaskNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13058;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int16(sDayOfYear);
            w.Int32(iMicExp);
            w.Int32(iChatExp);
            w.Int32(iShareExp);
            w.Int32(iGiftExp);
            w.Int64(llCurExp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            sDayOfYear = r.Int16();
            // The four counters share a type, so their order here must match WriteFields exactly.
            // A mismatch would shift values between counters without causing any read failure.
            iMicExp = r.Int32();
            iChatExp = r.Int32();
            iShareExp = r.Int32();
            iGiftExp = r.Int32();
            llCurExp = r.Int64();
        }

    }
}
