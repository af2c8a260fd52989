/*
 * Carries an Agora access token to the client as message 13077, made of a MsgHeadDef header
 * followed by one string. WriteFields and ReadFields both handle the header first and the token
 * second, and both pass the same 1024 argument. Any change to one method has to be made to the
 * other, or the two sides stop matching.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>声网access token推送. See <c>ChatRoomAgoraTokenMsgDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomAgoraTokenMsgDef : NetMsg
{
    public const string LuaClass = "ChatRoomAgoraTokenMsgDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public const ushort MsgID = 13077;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();

    /// <summary>可用时效24h</summary>
    public string szToken = "";

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

    public ChatRoomAgoraTokenMsgDef()
    {
        // Version 3 and a message type equal to MsgID are set here. ReadFields later replaces the
        // whole header with the one it reads, so these values only hold for messages built
        // locally.
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 13077;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Str(szToken, 1024);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct(new MsgHeadDef());
        szToken = r.Str(1024);
    }
}

}
