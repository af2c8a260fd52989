/*
 * Wraps one online user ID as a header-less WireStruct for use inside other messages. WriteFields
 * and ReadFields each move that single int, so there is no field order to keep in step.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>房间在线用户数组. See <c>ChatRoomOnlineUserIdDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomOnlineUserIdDef : WireStruct
{
    public const string LuaClass = "ChatRoomOnlineUserIdDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public int iUserId;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }

    public ChatRoomOnlineUserIdDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Int32(iUserId);
    }

    protected internal override void ReadFields(WireReader r)
    {
        iUserId = r.Int32();
    }
}

}
