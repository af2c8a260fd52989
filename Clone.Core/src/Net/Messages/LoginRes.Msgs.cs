/*
 * Carries a signed-byte cNeedSitDown and a 64-bit iJQ after the common header as message 4097,
 * both written and read in that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class LoginResDef : NetMsg
    {
        public const string LuaClass = "LoginResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4097;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cNeedSitDown;
        /// <summary>
        /// iJQ is a long despite its i prefix, so it spans the full signed 64-bit range and is
        /// moved with the Int64 calls.
        /// </summary>
        public long iJQ;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4097; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>
        /// The constructor sets version 3 and type 4097 on the header.
        /// </summary>
        public LoginResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4097;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cNeedSitDown);
            w.Int64(iJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cNeedSitDown = r.SByte();
            iJQ = r.Int64();
        }
    }
}
