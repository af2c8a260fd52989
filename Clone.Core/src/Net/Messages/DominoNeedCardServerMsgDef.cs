// Message definition: DominoNeedCardServerMsgDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8199 with two scalar sbytes followed by a fourteen-element sbyte array. Here the scalars
/// come before the array on the wire.
/// </summary>
public sealed class DominoNeedCardServerMsgDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoNeedCardServerMsgDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8199;
    public sbyte cRoundSecond;
    public sbyte cCanSend;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8199; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cCards = new sbyte[14];
    public DominoNeedCardServerMsgDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8199;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.SByte(cRoundSecond);
        w.SByte(cCanSend);
        // The loop writes indices 0 to 13, so cCards must hold at least fourteen elements.
        Clone.Core.Net.Wire.WireInit.CheckLength(cCards, 14, "DominoNeedCardServerMsgDef.cCards");
        for (int _i0 = 0; _i0 < 14; _i0++) { w.SByte(cCards[_i0]); }
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cRoundSecond = r.SByte();
        cCanSend = r.SByte();
        // A fresh fourteen-element array replaces cCards, so a reference to the previous array is
        // not updated.
        cCards = new sbyte[14];
        for (int _i0 = 0; _i0 < 14; _i0++) { cCards[_i0] = r.SByte(); }
    }
}
}
