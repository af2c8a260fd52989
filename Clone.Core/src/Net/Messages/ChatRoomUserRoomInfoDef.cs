/*
 * A nested record holding a position and a silence flag as signed bytes, with no header.
 * WriteFields and ReadFields handle cPosition first and then cSilent.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomUserRoomInfoDef : WireStruct
    {
        public const string LuaClass = "ChatRoomUserRoomInfoDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public sbyte cPosition;
        public sbyte cSilent;

        protected internal override void WriteFields(WireWriter w)
        {
            // This order matches ReadFields. Both values are sbyte, so a swap on one side would go
            // unnoticed.
            w.SByte(cPosition);
            w.SByte(cSilent);
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPosition = r.SByte();
            cSilent = r.SByte();
        }
    }
}
