/*
 * Packs and unpacks the reply to an account-sync request: a header and one signed result byte. The
 * read and write methods mirror each other.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SynAccountResDef : NetMsg
    {
        public const string LuaClass = "SynAccountResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4120;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cResult;
        // 结果

        public SynAccountResDef()
        {
            // As with the request, the header type equals this class's MsgID, so the reply is told
            // apart from the request by that value alone.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4120;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cResult);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The result's codes are not listed in the code. Any signed byte is accepted as read.
            cResult = r.SByte();
        }
    }
}
