/*
 * Pairs a fan club level with the experience needed to reach the next level, as a header-less
 * WireStruct. Both methods handle the level before the needed experience, and the int and long
 * widths must match on both sides.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>粉丝团 Lv和升级所需经验. See <c>ChatRoomExpToLvDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomExpToLvDef : WireStruct
{
    public const string LuaClass = "ChatRoomExpToLvDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public int iLv;
    /// <summary>升级所需经验</summary>
    public long llNeedExp;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }

    public ChatRoomExpToLvDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Int32(iLv);
        w.Int64(llNeedExp);
    }

    protected internal override void ReadFields(WireReader r)
    {
        iLv = r.Int32();
        llNeedExp = r.Int64();
    }
}

}
