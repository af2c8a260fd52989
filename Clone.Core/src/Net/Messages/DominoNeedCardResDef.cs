// Message definition: DominoNeedCardResDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8201 with no body beyond the header. Both methods handle only the MsgHeadDef struct, so
/// the id alone tells this message apart.
/// </summary>
public sealed class DominoNeedCardResDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoNeedCardResDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8201;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8201; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoNeedCardResDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8201;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        // The header read from the wire replaces the constructor's defaults, including its
        // cVersion of 3.
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
    }
}
}
