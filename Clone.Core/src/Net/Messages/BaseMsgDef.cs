/*
 * Defines an empty message with MsgID 0 that reads and writes no fields and, unlike the other
 * NetMsg types, exposes no header.
 */
#nullable enable

using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BaseMsgDef : NetMsg
    {
        public const string LuaClass = "BaseMsgDef";
        public const string LuaModule = "BaseMsgDef.lua";
        public const ushort MsgID = 0;
        
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        
        public BaseMsgDef()
        {
        }
        
        /// <summary>
        /// Writes nothing, so any output comes only from the NetMsg caller.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
        }
        
        protected internal override void ReadFields(WireReader r)
        {
        }
    }
}
