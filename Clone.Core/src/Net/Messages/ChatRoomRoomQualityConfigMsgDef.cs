/*
 * A configuration message made of six ChatRoomRoomQualityItemDef records after the shared header;
 * the constructor tags the header as version 3, type 13082. Writing emits the header and then each
 * item in index order 0 to 5. Reading builds a new six-element array and fills it in the same
 * order.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomQualityConfigMsgDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomQualityConfigMsgDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13082;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Created through WireInit.Structs with a count of 6, the same count that both loops use.
        /// </summary>
        public ChatRoomRoomQualityItemDef[] stItems = WireInit.Structs<ChatRoomRoomQualityItemDef>(6);
        public ChatRoomRoomQualityConfigMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13082;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The array is passed to CheckLength with 6 before the loop, which indexes all six
            // slots.
            WireInit.CheckLength(stItems, 6, "ChatRoomRoomQualityConfigMsgDef.stItems");
            for (int i = 0; i < 6; i++) w.Struct(stItems[i], "ChatRoomRoomQualityItemDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            stItems = new ChatRoomRoomQualityItemDef[6];
            for (int i = 0; i < 6; i++) stItems[i] = r.Struct(new ChatRoomRoomQualityItemDef());
        }
    }
}
