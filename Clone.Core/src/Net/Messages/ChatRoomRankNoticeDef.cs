/*
 * Carries a cumulative leaderboard notice as message 13824. The fixed fields are a header, an
 * sbyte type, an int time and the count iNum, read in the order written. Both trailer methods
 * throw a WireFormatException with LuaClass and LuaCustomStream whenever called, so this class
 * does not read or write the rows that iNum counts.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
/// <summary>累积排行榜通知. See <c>ChatRoomRankNoticeDef</c> in ChatRoomRankMsgs.lua.</summary>
public sealed class ChatRoomRankNoticeDef : NetMsg
{
    public const string LuaClass = "ChatRoomRankNoticeDef";
    public const string LuaModule = "ChatRoomRankMsgs.lua";

    public const ushort MsgID = 13824;

    public sbyte cType;
    public int iTime;
    public int iNum;

    /// <summary>
    /// The field shares its name with its type. Inside this class, MsgHeadDef.cVersion refers to
    /// the field, while new MsgHeadDef() still refers to the type.
    /// </summary>
    public MsgHeadDef MsgHeadDef = new MsgHeadDef();

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return MsgID; } }
    public override MsgHeadDef WireHeader { get { return MsgHeadDef; } }

    public ChatRoomRankNoticeDef()
    {
        MsgHeadDef.cVersion = 3;
        // The header type repeats MsgID (13824). ReadFields overwrites the field with a fresh
        // header read from the wire.
        MsgHeadDef.iMsgType = 13824;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(MsgHeadDef, "MsgHeadDef");
        w.SByte(cType);
        w.Int32(iTime);
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        MsgHeadDef = r.Struct(new MsgHeadDef());
        cType = r.SByte();
        iTime = r.Int32();
        // iNum is taken as a raw int; a negative or large value is kept without checking.
        iNum = r.Int32();
    }

    protected internal override void ReadTrailer(WireReader r) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    protected internal override void WriteTrailer(WireWriter w) => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
    public const string LuaCustomStream = "lua/ChatRoomRankMsgs.lua:37";
}

}
