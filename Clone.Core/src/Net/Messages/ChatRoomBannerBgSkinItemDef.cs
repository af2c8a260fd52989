/*
 * Describes one room background skin entry as a header-less WireStruct. The permanent price comes
 * first, then the ID, then four single-byte flags. ReadFields mirrors WriteFields field for field,
 * so a new field has to go in at the same position in both.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{


/// <summary>房间背景皮肤. See <c>ChatRoomBannerBgSkinItemDef</c> in ChatRoomUser_RoomMsgs.lua.</summary>
public sealed class ChatRoomBannerBgSkinItemDef : WireStruct
{
    public const string LuaClass = "ChatRoomBannerBgSkinItemDef";
    public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

    public long llForEverPrice;
    public int iBannerBgID;
    public sbyte cNew;
    public sbyte cHot;
    /// <summary>
    /// cEquipState and cTemp travel as raw sbyte values, and nothing here checks their range.
    /// </summary>
    public sbyte cEquipState;
    public sbyte cTemp;

    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }

    public ChatRoomBannerBgSkinItemDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Int64(llForEverPrice);
        w.Int32(iBannerBgID);
        w.SByte(cNew);
        w.SByte(cHot);
        w.SByte(cEquipState);
        w.SByte(cTemp);
    }

    protected internal override void ReadFields(WireReader r)
    {
        llForEverPrice = r.Int64();
        iBannerBgID = r.Int32();
        cNew = r.SByte();
        cHot = r.SByte();
        cEquipState = r.SByte();
        cTemp = r.SByte();
    }
}

}
