/*
 * Carries one room ID to recommend as message 13070. The wire form is the header followed by a
 * single int. WriteFields and ReadFields keep that order, and no other field is sent.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>后台推荐房间. See <c>ChatRoomModRecommendRoomReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomModRecommendRoomReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomModRecommendRoomReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13070;

    public int iRoomID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomModRecommendRoomReqDef()
    {
        // Version 3 and type 13070 are set for locally built requests. A received header replaces
        // them.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13070;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iRoomID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        // The room ID is read as a raw int with no check for zero or negative values.
        iRoomID = r.Int32();
    }
}

}
