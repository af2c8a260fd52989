/*
 * Requests equipping a room background skin by ID, as message 13074. The message is a header
 * followed by one int skin ID. WriteFields and ReadFields handle both in the same order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>装备房间背景皮肤. See <c>ChatRoomModBannerBgSkinReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomModBannerBgSkinReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomModBannerBgSkinReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13074;

    /// <summary>0 表示卸载</summary>
    public int iBannerBgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomModBannerBgSkinReqDef()
    {
        // The type literal duplicates MsgID, so both need editing together. ReadFields replaces
        // this header.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13074;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The ID is written unchecked, so any int, including the zero value that unequips, goes
        // out as is.
        w.Int32(iBannerBgID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        iBannerBgID = r.Int32();
    }
}

}
