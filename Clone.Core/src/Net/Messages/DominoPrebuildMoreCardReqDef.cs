// Message definition: DominoPrebuildMoreCardReqDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8455 with a header and one fourteen-element sbyte array, cCards, written and read in
/// that order.
/// </summary>
public sealed class DominoPrebuildMoreCardReqDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPrebuildMoreCardReqDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8455;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8455; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cCards = new sbyte[14];
    public DominoPrebuildMoreCardReqDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8455;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The loop writes indices 0 to 13, so cCards must hold at least fourteen elements.
        // CheckLength receives that count and a label naming the type and field.
        Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 14, "DominoPrebuildMoreCardReqDef.cCards");
        for (int _i0 = 0; _i0 < 14; _i0++) { w.SByte(cCards[_i0]); }
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // A fresh array replaces cCards before it is filled, so earlier references do not see the
        // values just read.
        cCards = new sbyte[14];
        for (int _i0 = 0; _i0 < 14; _i0++) { cCards[_i0] = r.SByte(); }
    }
}
}
