// Message definition: DominoPrebuildCardMsg
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8452 with no body beyond the header. Both methods handle only the MsgHeadDef struct, so
/// the id alone tells this message apart.
/// </summary>
public sealed class DominoPrebuildCardMsg : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPrebuildCardMsg";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8452;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8452; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoPrebuildCardMsg() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8452;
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
