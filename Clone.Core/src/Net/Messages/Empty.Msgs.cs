/*
 * Consists of nothing but the common header, written and read as a nested MsgHeadDef struct.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Unlike the NetMsg classes, this is a plain WireStruct with no message id or constructor, so
    /// its header keeps default zero values until a caller sets them.
    /// </summary>
    public sealed class EmptyMsgDef : WireStruct
    {
        public const string LuaClass = "EmptyMsgDef";
        public const string LuaModule = "CommonMsgs.lua";

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        protected internal override void WriteFields(WireWriter w) { w.Struct(msgHeadInfo, "MsgHeadDef"); }
        protected internal override void ReadFields(WireReader r) { msgHeadInfo = r.Struct(new MsgHeadDef()); }
    }
}
