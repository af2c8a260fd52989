/*
 * A notice carrying a day-of-year value and three experience counters, framed by a header that the
 * constructor tags as version 3, type 13059. Both directions handle the header, then sDayOfYear as
 * a 16-bit value, then two 32-bit experience amounts, then a 64-bit current total. The writer and
 * the reader must keep this order and these widths in step.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomDailyTaskNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomDailyTaskNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13059;
        /// <summary>
        /// This value is only 16 bits wide on the wire, so it is limited to -32768..32767.
        /// </summary>
        public short sDayOfYear;
        public int iGiftExp;
        public int iMicExp;
        public long llCurExp;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRoomDailyTaskNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13059;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int16(sDayOfYear);
            w.Int32(iGiftExp);
            w.Int32(iMicExp);
            w.Int64(llCurExp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            sDayOfYear = r.Int16();
            iGiftExp = r.Int32();
            iMicExp = r.Int32();
            llCurExp = r.Int64();
        }

    }
}
