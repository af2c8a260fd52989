// Message definition: DominoPassCardNoticeDef
namespace Clone.Core.Net.Messages {
/// <summary>
/// Message 8205: the header followed by a single sbyte, cPos, which is read back in the same order.
/// </summary>
public sealed class DominoPassCardNoticeDef : Clone.Core.Net.Wire.NetMsg {
    public const string LuaClass = "DominoPassCardNoticeDef";
    public const string LuaModule = "DominoMsgs.lua";
    /// <summary>
    /// Keep this equal to the literal returned by WireMsgId and to the iMsgType set in the
    /// constructor.
    /// </summary>
    public const ushort MsgID = 8205;
    public sbyte cPos;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    public override ushort WireMsgId { get { return 8205; } }
    public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public DominoPassCardNoticeDef() {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = 8205;
    }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.SByte(cPos);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // cPos comes directly after the header. Any change in the header's layout moves where this
        // byte is read from.
        cPos = r.SByte();
    }
}
}
