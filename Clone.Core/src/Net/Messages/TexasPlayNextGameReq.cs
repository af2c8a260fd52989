/*
 * Request 0x200B with no fields beyond the common header, which the constructor stamps with
 * version 3 and the id.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasPlayNextGameReq : NetMsg
    {
        public const string LuaClass = "TexasPlayNextGameReq";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        /// <summary>
        /// The request and the notice for the next game use different ids: 0x200B here and 0x2018
        /// for the notice.
        /// </summary>
        public const ushort MsgID = 0x200B;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef

        public TexasPlayNextGameReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x200B;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x200B; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            // The body is exactly the header; nothing else is written or read.
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
