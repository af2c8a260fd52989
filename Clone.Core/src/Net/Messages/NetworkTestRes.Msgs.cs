/*
 * Defines message 4107, a body-less message made up only of the common header, which the
 * constructor stamps with version 3 and type 4107.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class NetworkTestResDef : NetMsg
    {
        public const string LuaClass = "NetworkTestResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4107;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4107; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public NetworkTestResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4107;
        }

        protected internal override void WriteFields(WireWriter w) { w.Struct(msgHeadInfo, "MsgHeadDef"); }
        /// <summary>
        /// Reading replaces msgHeadInfo with the result of r.Struct, so the constructor's version
        /// and type are overwritten by the received values.
        /// </summary>
        protected internal override void ReadFields(WireReader r) { msgHeadInfo = r.Struct(new MsgHeadDef()); }
    }
}
