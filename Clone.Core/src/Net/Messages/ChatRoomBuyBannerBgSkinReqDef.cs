/*
 * Requests buying a room background skin for oneself or as a gift, as message 13075. The fields
 * are declared in a different order from the wire order. The wire order comes only from
 * WriteFields and ReadFields: header, skin ID, purchase type.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>购买/赠送背景皮肤. See <c>ChatRoomBuyBannerBgSkinReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomBuyBannerBgSkinReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomBuyBannerBgSkinReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13075;

    public int iBannerBgID;
    /// <summary>CHAT_ROOM_BANNER_BG_SKIN_BUY_FOR_SELF/CHAT_ROOM_BANNER_BG_SKIN_BUY_FOR_OTHER</summary>
    public int iType;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomBuyBannerBgSkinReqDef()
    {
        // The header type repeats MsgID as a literal, so both must change together. ReadFields
        // overwrites the header with the one received.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13075;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iBannerBgID);
        w.Int32(iType);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        iBannerBgID = r.Int32();
        iType = r.Int32();
    }
}

}
