/*
 * Packs and unpacks a player's slot ranking summary. It holds a header, four 32-bit rank positions
 * for lucky and win rankings by day and week, then three 64-bit amounts. The integer ranks all
 * precede the long amounts on the wire. WriteFields and ReadFields keep that identical order.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SlotClientRankInfoDef : NetMsg
    {
        public const string LuaClass = "SlotClientRankInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4151;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iLuckyDayRankNum;
        // 自己的日排行名次
        public int iLuckyWeekRankNum;
        // 自己的周排行名次
        public int iWinDayRankNum;
        // 自己的日赢钱排行名次
        public int iWinWeekRankNum;
        // 自己的周赢钱排行名次
        public long llDayWinJQ;
        // 当天赢取的金额
        public long llWeekWinJQ;
        // 本周赢取的金额
        public long llForceJQ;

        public SlotClientRankInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4151;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Ranks are written lucky day, lucky week, win day, win week. Swapping two of these
            // lines in one method alone would silently exchange the values at the receiver.
            w.Int32(iLuckyDayRankNum);
            w.Int32(iLuckyWeekRankNum);
            w.Int32(iWinDayRankNum);
            w.Int32(iWinWeekRankNum);
            w.Int64(llDayWinJQ);
            w.Int64(llWeekWinJQ);
            // llForceJQ has no note of its meaning. It is the last value written and read, so
            // appending new fields after it leaves all earlier offsets unchanged.
            w.Int64(llForceJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iLuckyDayRankNum = r.Int32();
            iLuckyWeekRankNum = r.Int32();
            iWinDayRankNum = r.Int32();
            iWinWeekRankNum = r.Int32();
            llDayWinJQ = r.Int64();
            llWeekWinJQ = r.Int64();
            llForceJQ = r.Int64();
        }
    }
}
