/*
 * Packs and unpacks a cancel-match notice whose only content is the header. Both wire methods move
 * that single struct and nothing else.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ShowCancelMatchNoticeDef : NetMsg
    {
        public const string LuaClass = "ShowCancelMatchNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4102;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public ShowCancelMatchNoticeDef()
        {
            // The header type set here equals MsgID. Since there is no body, a wrong type would
            // leave the peer nothing else to identify the notice by.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4102;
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
