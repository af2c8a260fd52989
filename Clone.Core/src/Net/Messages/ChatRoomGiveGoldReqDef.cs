/*
 * Requests giving gold to another user with message 13069. The wire order is header, int user ID,
 * then the long gold amount. ReadFields mirrors WriteFields, so the two methods must change
 * together.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>赠送Gold. See <c>ChatRoomGiveGoldReqDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomGiveGoldReqDef : NetMsg
{
    public const string LuaClass = "ChatRoomGiveGoldReqDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13069;

    public int iUserID;
    /// <summary>Gold数量</summary>
    public long llGoldNum;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomGiveGoldReqDef()
    {
        // The header type repeats MsgID. A header received through ReadFields replaces these
        // values.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13069;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
        // The amount is written as a long with no sign or range check here, so zero or negative
        // values go out unchanged.
        w.Int64(llGoldNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        iUserID = r.Int32();
        llGoldNum = r.Int64();
    }
}

}
