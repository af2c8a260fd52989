/*
 * A configuration message holding seven 32-bit integers after the shared header; the constructor
 * tags the header as version 3, type 13081. WriteFields and ReadFields move the header and then
 * the seven values in declaration order, from iGiftFactor to iNum.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomExpConfigMsgDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomExpConfigMsgDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13081;
        /// <summary>
        /// The encoding order is set by the call sequence in WriteFields and ReadFields. Reordering
        /// these declarations alone changes nothing on the wire, but reordering the calls does.
        /// </summary>
        public int iGiftFactor;
        public int iGiftDayLimit;
        public int iMicDayLimit;
        public int iMic10MinExp;
        public int iUserMicAllRoomLimit;
        public int iUserSingleRoomLimit;
        /// <summary>
        /// Serialized last, after the six factor and limit values.
        /// </summary>
        public int iNum;
        public const string LuaCustomStream = "lua/ChatRoomUser_RoomMsgs.lua:552";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomRoomExpConfigMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13081;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGiftFactor);
            w.Int32(iGiftDayLimit);
            w.Int32(iMicDayLimit);
            w.Int32(iMic10MinExp);
            w.Int32(iUserMicAllRoomLimit);
            w.Int32(iUserSingleRoomLimit);
            w.Int32(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The header is read into a fresh instance and assigned, which replaces the one the
            // constructor set up.
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iGiftFactor = r.Int32();
            iGiftDayLimit = r.Int32();
            iMicDayLimit = r.Int32();
            iMic10MinExp = r.Int32();
            iUserMicAllRoomLimit = r.Int32();
            iUserSingleRoomLimit = r.Int32();
            iNum = r.Int32();
        }

        protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    }
}
