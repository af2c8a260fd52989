/*
 * A record nested inside the quality configuration message: a 64-bit price, then five 32-bit
 * values, then two signed flag bytes. It has no header of its own. WriteFields and ReadFields
 * handle only these eight fields, in declaration order, and the enclosing message frames them.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomQualityItemDef : WireStruct
    {
        public const string LuaClass = "ChatRoomRoomQualityItemDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        /// <summary>
        /// Although its name starts with i, this field is declared long and is written with Int64,
        /// so both directions use 64 bits.
        /// </summary>
        public long iPrice;
        public int iLv;
        public int iOnlineNum;
        public int iMemberNum;
        public int iAdminNum;
        public int iVCNum;
        public sbyte cOpenWelcome;
        public sbyte cAutoRemove;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Int64(iPrice);
            w.Int32(iLv);
            w.Int32(iOnlineNum);
            w.Int32(iMemberNum);
            w.Int32(iAdminNum);
            w.Int32(iVCNum);
            w.SByte(cOpenWelcome);
            w.SByte(cAutoRemove);
        }

        protected internal override void ReadFields(WireReader r)
        {
            iPrice = r.Int64();
            iLv = r.Int32();
            iOnlineNum = r.Int32();
            iMemberNum = r.Int32();
            iAdminNum = r.Int32();
            iVCNum = r.Int32();
            cOpenWelcome = r.SByte();
            cAutoRemove = r.SByte();
        }
    }
}
