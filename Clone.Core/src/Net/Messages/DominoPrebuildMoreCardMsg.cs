// Message definition: DominoPrebuildMoreCardMsg
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8454 with a header and one fourteen-element sbyte array, cTableCards.
/// </summary>
public sealed class DominoPrebuildMoreCardMsg : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPrebuildMoreCardMsg";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8454;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8454; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cTableCards = new sbyte[14];
    public DominoPrebuildMoreCardMsg() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8454;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The loop writes indices 0 to 13, so cTableCards must hold at least fourteen elements.
        // CheckLength receives that count and a label naming the type and field.
        Clone.Core.Net.Wire.WireInit.CheckLength(cTableCards, 14, "DominoPrebuildMoreCardMsg.cTableCards");
        for (int _i0 = 0; _i0 < 14; _i0++) { w.SByte(cTableCards[_i0]); }
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // A fresh array replaces cTableCards before it is filled, so earlier references do not see
        // the values just read.
        cTableCards = new sbyte[14];
        for (int _i0 = 0; _i0 < 14; _i0++) { cTableCards[_i0] = r.SByte(); }
    }
}
}
