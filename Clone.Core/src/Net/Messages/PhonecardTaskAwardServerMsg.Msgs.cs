/*
 * Carries one 32-bit iAwardNum after the common header as message 4123, with the header stamped
 * version 3 and type 4123 on construction.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PhonecardTaskAwardServerMsgDef : NetMsg
    {
        public const string LuaClass = "PhonecardTaskAwardServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// Kept equal to the WireMsgId literal and the constructor's iMsgType.
        /// </summary>
        public const ushort MsgID = 4123;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// iAwardNum is a signed Int32, so the wire format itself allows negative values.
        /// </summary>
        public int iAwardNum;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4123; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public PhonecardTaskAwardServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4123;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iAwardNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iAwardNum = r.Int32();
        }
    }
}
