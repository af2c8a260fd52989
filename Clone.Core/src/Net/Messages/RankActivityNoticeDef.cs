/*
 * Packs and unpacks a ranking-activity notice. It holds a header, one signed state byte and four
 * 32-bit integers: remaining seconds, start time, end time and bet multiple. WriteFields and
 * ReadFields follow the same order, so a change to one must be mirrored in the other.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RankActivityNoticeDef : NetMsg
    {
        public const string LuaClass = "RankActivityNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4149;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// cState carries no note of its meaning. It is moved as a signed byte directly after the
        /// header, before the four integers.
        /// </summary>
        public sbyte cState;
        public int iDurationSecond;
        // 活动剩余时间
        public int iStartTime;
        // 活动开始时间unix
        public int iEndTime;
        // 活动结束时间unix
        public int iBet;
        // 投注倍数

        public RankActivityNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4149;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cState);
            w.Int32(iDurationSecond);
            // Start and end are 32-bit values. The code does not check that the end follows the
            // start, and does not tie either to iDurationSecond.
            w.Int32(iStartTime);
            w.Int32(iEndTime);
            w.Int32(iBet);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cState = r.SByte();
            iDurationSecond = r.Int32();
            iStartTime = r.Int32();
            iEndTime = r.Int32();
            iBet = r.Int32();
        }
    }
}
