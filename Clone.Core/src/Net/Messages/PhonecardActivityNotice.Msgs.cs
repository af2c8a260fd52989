/*
 * Carries a signed-byte cState and three 32-bit ints, iDurationSecond, iStartTime and iEndTime,
 * after the common header as message 4134.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class PhonecardActivityNoticeDef : NetMsg
    {
        public const string LuaClass = "PhonecardActivityNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4134;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cState;
        public int iDurationSecond;
        /// <summary>
        /// iStartTime and iEndTime are plain Int32 values; this class applies no time conversion,
        /// so their meaning and units are set by whoever fills them.
        /// </summary>
        public int iStartTime;
        public int iEndTime;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 4134; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public PhonecardActivityNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4134;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cState);
            w.Int32(iDurationSecond);
            w.Int32(iStartTime);
            w.Int32(iEndTime);
        }

        /// <summary>
        /// ReadFields mirrors WriteFields field for field, so a new field must be added at the same
        /// position in both.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            cState = r.SByte();
            iDurationSecond = r.Int32();
            iStartTime = r.Int32();
            iEndTime = r.Int32();
        }
    }
}
