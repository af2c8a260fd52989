// Message definition: DominoPassCardRoundMsgDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8203: the header followed by a single sbyte, cRoundSecond.
/// </summary>
public sealed class DominoPassCardRoundMsgDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPassCardRoundMsgDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8203;
    /// <summary>
    /// As an sbyte this holds values from -128 to 127, so a value such as 200 cannot be carried.
    /// </summary>
    public sbyte cRoundSecond;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8203; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoPassCardRoundMsgDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8203;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.SByte(cRoundSecond);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // The value read here replaces whatever cRoundSecond held before the call.
        cRoundSecond = r.SByte();
    }
}
}
