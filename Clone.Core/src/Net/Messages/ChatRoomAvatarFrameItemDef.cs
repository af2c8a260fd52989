/*
 * Describes one avatar frame entry as a WireStruct with no message header, so it is written and
 * read as part of another message. WriteFields and ReadFields move the ID, the price and the two
 * flag bytes in one fixed order. Reordering either method alone misaligns every field after the
 * change.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>头像装扮. See <c>ChatRoomAvatarFrameItemDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomAvatarFrameItemDef : WireStruct
{
    public const string LuaClass = "ChatRoomAvatarFrameItemDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public int iAvatarFrameID;
    public long llPrice;
    public sbyte cHot;
    public sbyte cNew;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }

    public ChatRoomAvatarFrameItemDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Int32(iAvatarFrameID);
        w.Int64(llPrice);
        w.SByte(cHot);
        w.SByte(cNew);
    }

    protected internal override void ReadFields(WireReader r)
    {
        iAvatarFrameID = r.Int32();
        llPrice = r.Int64();
        cHot = r.SByte();
        cNew = r.SByte();
    }
}

}
