// Message definition: DominoBigGameEndServerNoticeDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8451 with a header, five four-element arrays and two single sbyte values. WriteFields
/// and ReadFields walk the same fixed order, so a field that is added or moved must be changed in
/// both methods together.
/// </summary>
public sealed class DominoBigGameEndServerNoticeDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoBigGameEndServerNoticeDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor. All three carry 8451.
    /// </summary>
    public const ushort MsgID = 8451;
    public sbyte cCountDown;
    public sbyte cWinPos;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8451; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    /// <summary>
    /// This field is public and can be reassigned. WireHeader reads it on every call, so replacing
    /// it, as ReadFields does, changes what the header getter returns.
    /// </summary>
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public sbyte[] cJQState = new sbyte[4];
    public int[] iJQNum = new int[4];
    public int[] iAddExp = new int[4];
    public int[] iGameTotalWinScore = new int[4];
    public sbyte[] cEscape = new sbyte[4];
    public DominoBigGameEndServerNoticeDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8451;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The loop indexes 0 to 3, so the array needs at least four elements. CheckLength receives
        // that expected count and a label naming the type and field.
        Clone.Core.Net.Wire.WireInit.CheckLength(cJQState, 4, "DominoBigGameEndServerNoticeDef.cJQState");
        for (int _i0 = 0; _i0 < 4; _i0++) { w.SByte(cJQState[_i0]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(iJQNum, 4, "DominoBigGameEndServerNoticeDef.iJQNum");
        for (int _i1 = 0; _i1 < 4; _i1++) { w.Int32(iJQNum[_i1]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(iAddExp, 4, "DominoBigGameEndServerNoticeDef.iAddExp");
        for (int _i2 = 0; _i2 < 4; _i2++) { w.Int32(iAddExp[_i2]); }
        // The two scalars sit between iAddExp and iGameTotalWinScore on the wire, not in
        // declaration order. Reading them at any other point would shift every later field.
        w.SByte(cCountDown);
        w.SByte(cWinPos);
        Clone.Core.Net.Wire.WireInit.CheckLength(iGameTotalWinScore, 4, "DominoBigGameEndServerNoticeDef.iGameTotalWinScore");
        for (int _i3 = 0; _i3 < 4; _i3++) { w.Int32(iGameTotalWinScore[_i3]); }
        Clone.Core.Net.Wire.WireInit.CheckLength(cEscape, 4, "DominoBigGameEndServerNoticeDef.cEscape");
        for (int _i4 = 0; _i4 < 4; _i4++) { w.SByte(cEscape[_i4]); }
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // Each read allocates a fresh array and replaces the current one. A reference taken before
        // reading keeps the old values.
        cJQState = new sbyte[4];
        for (int _i0 = 0; _i0 < 4; _i0++) { cJQState[_i0] = r.SByte(); }
        iJQNum = new int[4];
        for (int _i1 = 0; _i1 < 4; _i1++) { iJQNum[_i1] = r.Int32(); }
        iAddExp = new int[4];
        for (int _i2 = 0; _i2 < 4; _i2++) { iAddExp[_i2] = r.Int32(); }
        cCountDown = r.SByte();
        cWinPos = r.SByte();
        iGameTotalWinScore = new int[4];
        for (int _i3 = 0; _i3 < 4; _i3++) { iGameTotalWinScore[_i3] = r.Int32(); }
        cEscape = new sbyte[4];
        for (int _i4 = 0; _i4 < 4; _i4++) { cEscape[_i4] = r.SByte(); }
    }
}
}
