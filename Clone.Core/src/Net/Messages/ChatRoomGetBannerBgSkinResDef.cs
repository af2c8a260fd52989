/*
 * Represents the background skin shop reply, message 13073. The fixed part is a header and the int
 * iNum, handled in the same order by WriteFields and ReadFields. Both trailer methods throw a
 * WireFormatException carrying LuaClass and LuaCustomStream, so this class does not read or write
 * whatever iNum counts.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>获取房间背景皮肤商店返回. See <c>ChatRoomGetBannerBgSkinResDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomGetBannerBgSkinResDef : NetMsg
{
    public const string LuaClass = "ChatRoomGetBannerBgSkinResDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13073;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public int iNum;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomGetBannerBgSkinResDef()
    {
        // Version 3 and type 13073 apply only to replies built here. ReadFields replaces the
        // header with the received one.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13073;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        // iNum is taken as a raw int; zero, negative and large values are all accepted without a
        // check.
        iNum = r.Int32();
    }

    protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    /// <summary>
    /// This string is used only to label the exception from the trailer methods.
    /// </summary>
    public const string LuaCustomStream = "lua/ChatRoomUser_RoomMsgs.lua:381";
}

}
