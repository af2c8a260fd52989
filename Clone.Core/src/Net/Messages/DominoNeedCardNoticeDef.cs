// Message definition: DominoNeedCardNoticeDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8202: the header followed by a single sbyte, cPos, which is read back in the same order.
/// </summary>
public sealed class DominoNeedCardNoticeDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoNeedCardNoticeDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8202;
    public sbyte cPos;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8202; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoNeedCardNoticeDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8202;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.SByte(cPos);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // cPos is read only after the whole header. Any change in the header's layout therefore
        // changes where this byte is taken from.
        cPos = r.SByte();
    }
}
}
