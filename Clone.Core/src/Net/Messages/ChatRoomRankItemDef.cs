/*
 * Describes one leaderboard row as a header-less WireStruct. The row holds an sbyte index, an int
 * user ID and a long score, and WriteFields and ReadFields handle them in exactly that order.
 * Because cIndex is a signed byte, positions above 127 cannot be stored.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>排序项定义. See <c>ChatRoomRankItemDef</c> in ChatRoomRankMsgs.lua.</summary>
public sealed class ChatRoomRankItemDef : WireStruct
{
    public const string LuaClass = "ChatRoomRankItemDef";
    public const string LuaModule = "ChatRoomRankMsgs.lua";

    /// <summary>排序序列号</summary>
    public sbyte cIndex;
    /// <summary>用户ID</summary>
    public int iUserID;
    /// <summary>积分</summary>
    public long llScore;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }

    public ChatRoomRankItemDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.SByte(cIndex);
        w.Int32(iUserID);
        w.Int64(llScore);
    }

    protected internal override void ReadFields(WireReader r)
    {
        cIndex = r.SByte();
        iUserID = r.Int32();
        llScore = r.Int64();
    }
}

}
