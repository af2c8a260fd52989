/*
 * Wraps one 32-bit index, iIndex, behind the common header and serialises it as message type 4153,
 * with the header pre-set to version 3 and that type.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class DefaultJettonIndexDef : NetMsg
    {
        public const string LuaClass = "DefaultJettonIndexDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4153;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iIndex;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4153; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public DefaultJettonIndexDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4153;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iIndex);
        }

        /// <summary>
        /// The result of r.Struct replaces the header built in the constructor, so after a read
        /// cVersion and iMsgType reflect what was received rather than 3 and 4153.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iIndex = r.Int32();
        }
    }
}
