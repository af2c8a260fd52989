/*
 * Holds four Int32 values for a fish record, iHitBuff, iFreeTimes, iFishManRatio and
 * iFishManCounts, written and read in that order with no header.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class SetFishRecordMsg : NetMsg
    {
        public const string LuaClass = "SetFishRecordMsg";
        public const string LuaModule = "BigBassSlotMsg.lua";
        public const ushort MsgID = 65534;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public int iHitBuff;
        public int iFreeTimes;
        public int iFishManRatio;
        public int iFishManCounts;

        public SetFishRecordMsg() { }

        /// <summary>
        /// All four fields share a type, so reordering them on one side only would pass silently
        /// and swap values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iHitBuff);
            w.Int32(iFreeTimes);
            w.Int32(iFishManRatio);
            w.Int32(iFishManCounts);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iHitBuff = r.Int32();
            iFreeTimes = r.Int32();
            iFishManRatio = r.Int32();
            iFishManCounts = r.Int32();
        }
    }
}
