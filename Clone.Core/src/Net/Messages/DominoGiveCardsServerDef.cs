// Message definition: DominoGiveCardsServerDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8193 holding a seven-element sbyte array followed by two scalar sbytes. The array goes
/// on the wire first, even though the scalars are declared above it.
/// </summary>
public sealed class DominoGiveCardsServerDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoGiveCardsServerDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8193;
    public sbyte cMainPlayer;
    public sbyte cMaxMoreCard;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8193; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cCards = new sbyte[7];
    public DominoGiveCardsServerDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8193;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The loop writes indices 0 to 6, so cCards must hold at least seven elements.
        Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 7, "DominoGiveCardsServerDef.cCards");
        for (int _i0 = 0; _i0 < 7; _i0++) { w.SByte(cCards[_i0]); }
        // cMainPlayer and then cMaxMoreCard follow the array. Both have the same type, so swapping
        // them here but not in ReadFields would exchange their values without any error.
        w.SByte(cMainPlayer);
        w.SByte(cMaxMoreCard);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // A new seven-element array replaces cCards before it is filled, so earlier references to
        // the old array are not updated.
        cCards = new sbyte[7];
        for (int _i0 = 0; _i0 < 7; _i0++) { cCards[_i0] = r.SByte(); }
        cMainPlayer = r.SByte();
        cMaxMoreCard = r.SByte();
    }
}
}
