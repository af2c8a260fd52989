// Message definition: DominoEscapeGameReqDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8206 with no body beyond the header. WriteFields emits only the MsgHeadDef struct and
/// ReadFields reads only that struct back, so the id alone tells this request apart.
/// </summary>
public sealed class DominoEscapeGameReqDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoEscapeGameReqDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8206;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8206; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoEscapeGameReqDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8206;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        // The header read from the wire replaces the one built in the constructor, including its
        // cVersion of 3.
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
    }
}
}
