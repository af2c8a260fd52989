/*
 * Requests the room background skin shop with message 13072. The message carries only its
 * MsgHeadDef header, which WriteFields writes and ReadFields reads back. No field beyond the
 * header exists to fill in before sending.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>获取房间背景皮肤商店. See <c>ChatRoomGetBannerBgSkinReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomGetBannerBgSkinReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomGetBannerBgSkinReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13072;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomGetBannerBgSkinReqDef()
    {
        // The type literal duplicates MsgID (13072), so renumbering means editing both. ReadFields
        // overwrites this header.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13072;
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
