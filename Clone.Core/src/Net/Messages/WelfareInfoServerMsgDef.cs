/*
 * Packs and unpacks a welfare notice. It holds a header, a state byte, a 32-bit duration, two
 * 16-bit time-of-day values and two arrays of eight 32-bit integers for reward ids and amounts.
 * WriteFields sends all eight ids first, then all eight amounts, instead of interleaving them, and
 * ReadFields reads them the same way. Entry i of one array goes with entry i of the other.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class WelfareInfoServerMsgDef : NetMsg
    {
        public const string LuaClass = "WelfareInfoServerMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4140;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cState;
        // 0为剩余时间，1为结束倒计
        public int iDurationSecond;
        // 领取时间
        public ushort usStartTime;
        // 当天开始时间:小时:分钟格
        public ushort usEndTime;
        // 当天结束时间:小时:分钟格
        public int[] iPropId = new int[8];
        // 奖励道具Id
        public int[] iPropNum = new int[8];
        // 奖励道具数量

        public WelfareInfoServerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4140;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cState);
            w.Int32(iDurationSecond);
            // Start and end times are unsigned 16-bit values. The code moves them as opaque
            // numbers and does not split them into hours and minutes.
            w.UInt16(usStartTime);
            w.UInt16(usEndTime);
            WireInit.CheckLength(iPropId, 8, "WelfareInfoServerMsgDef.iPropId");
            // Eight ids are written in index order. For example, with rewards only in slots 0 and
            // 1, slots 2 to 7 still go out as zeros, keeping the block a fixed size.
            for (int i = 0; i < 8; ++i)
                w.Int32(iPropId[i]);
            WireInit.CheckLength(iPropNum, 8, "WelfareInfoServerMsgDef.iPropNum");
            // The amounts follow only after all eight ids, so the reader sees id[0..7] and then
            // num[0..7].
            for (int i = 0; i < 8; ++i)
                w.Int32(iPropNum[i]);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cState = r.SByte();
            iDurationSecond = r.Int32();
            usStartTime = r.UInt16();
            usEndTime = r.UInt16();
            // Fresh eight-element arrays are allocated on every read, so any arrays the caller
            // held before are replaced, not overwritten.
            iPropId = new int[8];
            for (int i = 0; i < 8; ++i)
                iPropId[i] = r.Int32();
            iPropNum = new int[8];
            for (int i = 0; i < 8; ++i)
                iPropNum[i] = r.Int32();
        }
    }
}
