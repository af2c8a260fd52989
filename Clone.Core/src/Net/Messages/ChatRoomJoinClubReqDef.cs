/*
 * Asks to join a room with message 13062. The body is only the MsgHeadDef header, so no room or
 * user field travels with it. WriteFields and ReadFields each move just that header.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>主动进房. See <c>ChatRoomJoinClubReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomJoinClubReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomJoinClubReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13062;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomJoinClubReqDef()
    {
        // Version 3 and type 13062 are set on construction. A header read later replaces them
        // whole.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13062;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
    }
}

}
