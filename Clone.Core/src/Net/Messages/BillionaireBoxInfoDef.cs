/*
 * Wraps a fixed list of ten Int32 box values as a header-less wire struct, read and written as the
 * repeated box entry in BillionaireGameInfoRecordMsg's trailer.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class BillionaireBoxInfoDef : WireStruct
    {
        public const string LuaClass = "BillionaireBoxInfoDef";
        public const string LuaModule = "BillionaireMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        public int[] iBoxInfo = new int[10];   // int[GetMaxNum()]: 10

        public BillionaireBoxInfoDef() { }

        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iBoxInfo, 10, "BillionaireBoxInfoDef.iBoxInfo");
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                w.Int32(iBoxInfo[_i0]);
            }
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Reading always produces a new 10-element array, so each box entry occupies exactly
            // ten Int32 values.
            iBoxInfo = new int[10];
            for (int _i0 = 0; _i0 < 10; _i0++)
            {
                iBoxInfo[_i0] = r.Int32();
            }
        }
    }
}
