/*
 * Notifies that a user left the room, as message 13063. The message is a header followed by one
 * int user ID. WriteFields and ReadFields handle the two in the same order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>离房通知. See <c>ChatRoomLeaveRoomNoticeDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomLeaveRoomNoticeDef : NetMsg
{
    public const string LuaClass = "ChatRoomLeaveRoomNoticeDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13063;

    /// <summary>用户ID</summary>
    public int iUserID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomLeaveRoomNoticeDef()
    {
        // The header type repeats MsgID (13063). A message built here carries version 3 until
        // ReadFields replaces its header.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13063;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        // The user ID is read as a raw int; zero or negative values are kept as they arrive.
        iUserID = r.Int32();
    }
}

}
