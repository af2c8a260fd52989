/*
 * Defines message 4138, whose body is only the common header; creating it stamps the header with
 * version 3 and type 4138, and reading replaces that header with the one received.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class FaceChatConfReqDef : NetMsg
    {
        public const string LuaClass = "FaceChatConfReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// Must stay equal to the WireMsgId literal and the iMsgType set in the constructor.
        /// </summary>
        public const ushort MsgID = 4138;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4138; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public FaceChatConfReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4138;
        }

        protected internal override void WriteFields(WireWriter w) { w.Struct(msgHeadInfo, "MsgHeadDef"); }
        protected internal override void ReadFields(WireReader r) { msgHeadInfo = r.Struct(new MsgHeadDef()); }
    }
}
