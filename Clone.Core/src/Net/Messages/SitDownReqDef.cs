/*
 * Packs and unpacks a sit-down request consisting only of a header. WriteFields and ReadFields
 * each move that single struct.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SitDownReqDef : NetMsg
    {
        public const string LuaClass = "SitDownReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4098;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public SitDownReqDef()
        {
            // A request built with this constructor is complete, since the header's version and
            // type are the only data sent.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4098;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
