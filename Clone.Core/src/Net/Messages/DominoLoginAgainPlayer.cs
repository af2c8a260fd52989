// Message definition: DominoLoginAgainPlayer
namespace Clone.Core.Net.Messages {
/// <summary>
/// A nested wire struct with two sbytes and no header or message id, unlike the NetMsg types.
/// DominoLoginAgainMsgDef embeds four of these, and both methods here keep cHandCardNum before
/// cPlayerState.
/// </summary>
public sealed class DominoLoginAgainPlayer : Clone.Core.Net.Wire.WireStruct {
    public const string LuaClass = "DominoLoginAgainPlayer";
    public const string LuaModule = "DominoMsgs.lua";
    public sbyte cHandCardNum;
    public sbyte cPlayerState;
    public override string WireName { get { return LuaClass; } }
    public override string WireModule { get { return LuaModule; } }
    protected internal override void WriteFields(Clone.Core.Net.Wire.WireWriter w) {
        w.SByte(cHandCardNum);
        w.SByte(cPlayerState);
    }
    protected internal override void ReadFields(Clone.Core.Net.Wire.WireReader r) {
        cHandCardNum = r.SByte();
        cPlayerState = r.SByte();
    }
}
}
