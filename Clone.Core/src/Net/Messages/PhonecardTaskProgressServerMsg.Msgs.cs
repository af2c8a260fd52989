/*
 * Carries one ushort usCurProgress after the common header as message 4136, written and read in
 * that order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PhonecardTaskProgressServerMsgDef : NetMsg
    {
        public const string LuaClass = "PhonecardTaskProgressServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4136;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// As a ushort, usCurProgress ranges from 0 to 65535; a larger progress value cannot be
        /// represented without changing the type on both the write and read sides.
        /// </summary>
        public ushort usCurProgress;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4136; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public PhonecardTaskProgressServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4136;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(usCurProgress);
        }

        /// <summary>
        /// The header object set up in the constructor is replaced by the result of r.Struct before
        /// usCurProgress is read.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            usCurProgress = r.UInt16();
        }
    }
}
