/*
 * Packs and unpacks a slot score update made of a header, a rank score, day and week winnings, an
 * upload flag and a current experience value. Four 64-bit values surround one signed byte, in the
 * same order in both methods.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SlotRankScoreInfoDef : NetMsg
    {
        public const string LuaClass = "SlotRankScoreInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4150;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public long llRankScore;
        // 排行积分
        public long llDayWinJQ;
        // 每日赢的金币数
        public long llWeekWinJQ;
        // 每周赢的金币数
        public sbyte cSendRankScore;
        // 是否上传排行积分
        public long llNowExp;
        // 当前经验值

        public SlotRankScoreInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4150;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // The flag sits between the week winnings and llNowExp. Reordering it in one method
            // only would misread both neighbouring 64-bit values.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llRankScore);
            w.Int64(llDayWinJQ);
            w.Int64(llWeekWinJQ);
            w.SByte(cSendRankScore);
            w.Int64(llNowExp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // As in every NetMsg here, the header is reassigned first. WireHeader then returns the
            // received header rather than the one the constructor built.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llRankScore = r.Int64();
            llDayWinJQ = r.Int64();
            llWeekWinJQ = r.Int64();
            cSendRankScore = r.SByte();
            llNowExp = r.Int64();
        }
    }
}
