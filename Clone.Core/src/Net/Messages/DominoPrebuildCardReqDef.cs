// Message definition: DominoPrebuildCardReqDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8453 carrying four seven-element sbyte arrays, cPos0 to cPos3. They are written back to
/// back in that order, 28 elements in all after the header.
/// </summary>
public sealed class DominoPrebuildCardReqDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPrebuildCardReqDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8453;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8453; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    /// <summary>
    /// Each of the four arrays starts with seven zeroed elements. Writing a message whose arrays
    /// were never filled therefore sends zeros.
    /// </summary>
    public sbyte[] cPos0 = new sbyte[7];
    public sbyte[] cPos1 = new sbyte[7];
    public sbyte[] cPos2 = new sbyte[7];
    public sbyte[] cPos3 = new sbyte[7];
    public DominoPrebuildCardReqDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8453;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // Each array is checked against the count 7 before its loop, which reads indices 0 to 6. A
        // shorter array cannot supply all seven values.
        Clone.Core.Net.Wire.WireInit.CheckLength(cPos0, 7, "DominoPrebuildCardReqDef.cPos0");
        for (int _i0 = 0; _i0 < 7; _i0++) { w.SByte(cPos0[_i0]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(cPos1, 7, "DominoPrebuildCardReqDef.cPos1");
        for (int _i1 = 0; _i1 < 7; _i1++) { w.SByte(cPos1[_i1]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(cPos2, 7, "DominoPrebuildCardReqDef.cPos2");
        for (int _i2 = 0; _i2 < 7; _i2++) { w.SByte(cPos2[_i2]); }
        // cPos3 is last. Reordering the four blocks here but not in ReadFields would hand each
        // array the contents of another without any error, because all four have the same type and
        // length.
        Clone.Core.Net.Wire.WireInit.CheckLength(cPos3, 7, "DominoPrebuildCardReqDef.cPos3");
        for (int _i3 = 0; _i3 < 7; _i3++) { w.SByte(cPos3[_i3]); }
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // Each array is replaced by a new one before it is filled, so a reference taken earlier
        // keeps the old elements.
        cPos0 = new sbyte[7];
        for (int _i0 = 0; _i0 < 7; _i0++) { cPos0[_i0] = r.SByte(); }
        cPos1 = new sbyte[7];
        for (int _i1 = 0; _i1 < 7; _i1++) { cPos1[_i1] = r.SByte(); }
        cPos2 = new sbyte[7];
        for (int _i2 = 0; _i2 < 7; _i2++) { cPos2[_i2] = r.SByte(); }
        cPos3 = new sbyte[7];
        for (int _i3 = 0; _i3 < 7; _i3++) { cPos3[_i3] = r.SByte(); }
    }
}
}
