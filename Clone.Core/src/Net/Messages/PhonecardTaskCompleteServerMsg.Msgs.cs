/*
 * Defines message 4122 as the common header alone, with no body fields, so writing and reading it
 * handle only the nested MsgHeadDef struct.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PhonecardTaskCompleteServerMsgDef : NetMsg
    {
        public const string LuaClass = "PhonecardTaskCompleteServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4122;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4122; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>
        /// Without this constructor the header would go out with version 0 and type 0, as
        /// EmptyMsgDef's does.
        /// </summary>
        public PhonecardTaskCompleteServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4122;
        }

        protected internal override void WriteFields(WireWriter w) { w.Struct(msgHeadInfo, "MsgHeadDef"); }
        protected internal override void ReadFields(WireReader r) { msgHeadInfo = r.Struct(new MsgHeadDef()); }
    }
}
