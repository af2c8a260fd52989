/*
 * Represents the avatar frame shop reply, message 13067. The fixed part is a header followed by
 * iNum. ReadFields reads them in the same order WriteFields writes them. ReadTrailer and
 * WriteTrailer both throw a WireFormatException built from LuaClass and LuaCustomStream whenever
 * called, so this class never reads or writes the ChatRoomAvatarFrameItemDef entries that iNum
 * counts.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>拉取头像商店返回. See <c>ChatRoomGetAvatarFrameShopResDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomGetAvatarFrameShopResDef : NetMsg
{
    public const string LuaClass = "ChatRoomGetAvatarFrameShopResDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13067;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    /// <summary>count (ChatRoomAvatarFrameItemDef)</summary>
    public int iNum;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomGetAvatarFrameShopResDef()
    {
        // Header version 3 and type 13067 are set for locally built replies. A received reply's
        // header replaces them in ReadFields.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13067;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        // iNum is read as a plain int with no range check. A negative or very large value is
        // stored as is.
        iNum = r.Int32();
    }

    protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    /// <summary>
    /// This string only labels the exception thrown by the two trailer methods.
    /// </summary>
    public const string LuaCustomStream = "lua/ChatRoomUser_RoomMsgs.lua:276";
}

}
