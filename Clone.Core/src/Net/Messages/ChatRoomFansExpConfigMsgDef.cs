/*
 * Sends the fan club experience rules as message 13078. The message is a header, eight int
 * settings for gifts, sharing, mic time and chat, then the count iNum. ReadFields consumes the
 * same nine ints in exactly the order WriteFields emits them. ReadTrailer and WriteTrailer throw a
 * WireFormatException built from LuaClass and LuaCustomStream whenever they are called, so this
 * class itself never reads or writes the level entries that iNum counts.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>粉丝团经验值配置. See <c>ChatRoomFansExpConfigMsgDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomFansExpConfigMsgDef : NetMsg
{
    public const string LuaClass = "ChatRoomFansExpConfigMsgDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13078;

    /// <summary>送礼类型礼物经验倍率</summary>
    public int iGiftFactor;
    /// <summary>送礼类型礼物每日获得经验上限</summary>
    public int iGiftDayLimit;
    /// <summary>分享每日获得经验上限</summary>
    public int iShareDayLimit;
    /// <summary>分享获得经验</summary>
    public int iShareExp;
    /// <summary>连麦每日获得经验上限</summary>
    public int iMicDayLimit;
    /// <summary>连麦5分钟获得经验</summary>
    public int iMic5MinExp;
    /// <summary>聊天每日获得经验上限</summary>
    public int iChatDayLimit;
    /// <summary>聊天获得经验</summary>
    public int iChatExp;
    /// <summary>粉丝Lv与升级所需经验信息 (ChatRoomExpToLvDef)</summary>
    public int iNum;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomFansExpConfigMsgDef()
    {
        // The header type duplicates MsgID (13078); keep the two equal if the message is
        // renumbered.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13078;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iGiftFactor);
        w.Int32(iGiftDayLimit);
        w.Int32(iShareDayLimit);
        w.Int32(iShareExp);
        w.Int32(iMicDayLimit);
        w.Int32(iMic5MinExp);
        w.Int32(iChatDayLimit);
        w.Int32(iChatExp);
        // iNum is the last fixed field. Placing it anywhere else in one method but not the other
        // would shift every value that follows.
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        iGiftFactor = r.Int32();
        iGiftDayLimit = r.Int32();
        iShareDayLimit = r.Int32();
        iShareExp = r.Int32();
        iMicDayLimit = r.Int32();
        iMic5MinExp = r.Int32();
        iChatDayLimit = r.Int32();
        iChatExp = r.Int32();
        iNum = r.Int32();
    }

    protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    /// <summary>
    /// This string only labels the exception that the two trailer methods throw; nothing else in
    /// the class reads it.
    /// </summary>
    public const string LuaCustomStream = "lua/ChatRoomUser_RoomMsgs.lua:490";
}

}
