/*
 * Reports the user's own rank score as message 13825. The message is a header, an sbyte type, then
 * a long score. The header field is named stMsgHeadInfo rather than msgHeadInfo, but WireHeader
 * returns it, so code that uses the WireHeader property sees it the same way as in the other
 * messages.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>我的排名及积分定义. See <c>ChatRoomMyRankScoreDef</c> in ChatRoomRankMsgs.lua.</summary>
public sealed class ChatRoomMyRankScoreDef : NetMsg
{
    public const string LuaClass = "ChatRoomMyRankScoreDef";
    public const string LuaModule = "ChatRoomRankMsgs.lua";

    public const ushort MsgID = 13825;

    public sbyte cType;
    public long llScore;

    public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

    public ChatRoomMyRankScoreDef()
    {
        // The header type repeats MsgID (13825). ReadFields later replaces stMsgHeadInfo with the
        // received header.
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = 13825;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        w.SByte(cType);
        w.Int64(llScore);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct(new MsgHeadDef());
        // cType is a single signed byte, so values above 127 cannot be represented.
        cType = r.SByte();
        llScore = r.Int64();
    }
}

}
