/*
 * Announces the room's online users as message 13061. The fixed part is a header plus iNum, read
 * in the same order it is written. ReadTrailer and WriteTrailer both throw a WireFormatException
 * built from LuaClass and LuaCustomStream whenever called, so this class never reads or writes the
 * ChatRoomOnlineUserIdDef entries that iNum counts.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>房间在线用户通知. See <c>ChatRoomOnlineUserNoticeDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomOnlineUserNoticeDef : NetMsg
{
    public const string LuaClass = "ChatRoomOnlineUserNoticeDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13061;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    /// <summary>count (ChatRoomOnlineUserIdDef)</summary>
    public int iNum;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomOnlineUserNoticeDef()
    {
        // Version 3 and type 13061 are set only for notices built locally. ReadFields replaces
        // them with the received header.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13061;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        // iNum is stored as received, with no check against zero or negative values.
        iNum = r.Int32();
    }

    protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    /// <summary>
    /// This string only labels the exception that both trailer methods throw.
    /// </summary>
    public const string LuaCustomStream = "lua/ChatRoomUser_RoomMsgs.lua:169";
}

}
