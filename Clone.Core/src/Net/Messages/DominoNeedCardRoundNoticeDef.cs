// Message definition: DominoNeedCardRoundNoticeDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8198: the header followed by three sbytes, cPos, cRoundSecond and cCardNum, in that
/// order on the wire.
/// </summary>
public sealed class DominoNeedCardRoundNoticeDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoNeedCardRoundNoticeDef";
    public const string LuaModule = "DominoMsgs.lua";
    public const ushort MsgID = 8198;
    public sbyte cPos;
    /// <summary>
    /// As an sbyte this holds values from -128 to 127, so a count of 130, for example, cannot be
    /// stored.
    /// </summary>
    public sbyte cRoundSecond;
    public sbyte cCardNum;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    /// <summary>
    /// Keep this equal to MsgID and to the iMsgType set in the constructor.
    /// </summary>
    public override ushort WireMsgId { get { return 8198; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoNeedCardRoundNoticeDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8198;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The three scalars share one type. Reordering them in only one of the two methods would
        // mix up their values without any error.
        w.SByte(cPos);
        w.SByte(cRoundSecond);
        w.SByte(cCardNum);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cPos = r.SByte();
        cRoundSecond = r.SByte();
        cCardNum = r.SByte();
    }
}
}
