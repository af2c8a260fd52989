/*
 * Records one diamond-collect step as six Int32 values: the position and size before, the diamonds
 * added, the position and size after, and the respins left. It is the second kind of trailer entry
 * in BillionaireGameInfoRecordMsg.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BillionaireDiamondCollectInfoDef : WireStruct
    {
        public const string LuaClass = "BillionaireDiamondCollectInfoDef";
        public const string LuaModule = "BillionaireMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        public int iBillionairePos;
        public int iBillionaireSize;
        public int iDiamondAdd;
        public int iBillionairePosAfter;
        public int iBillionaireSizeAfter;
        public int iRespinTimeLeft;

        public BillionaireDiamondCollectInfoDef() { }

        /// <summary>
        /// All six values share one type, so a change in order on one side only would not fail but
        /// would mix up the before and after values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iBillionairePos);
            w.Int32(iBillionaireSize);
            w.Int32(iDiamondAdd);
            w.Int32(iBillionairePosAfter);
            w.Int32(iBillionaireSizeAfter);
            w.Int32(iRespinTimeLeft);
        }
        protected internal override void ReadFields(WireReader r)
        {
            iBillionairePos = r.Int32();
            iBillionaireSize = r.Int32();
            iDiamondAdd = r.Int32();
            iBillionairePosAfter = r.Int32();
            iBillionaireSizeAfter = r.Int32();
            iRespinTimeLeft = r.Int32();
        }
    }
}
