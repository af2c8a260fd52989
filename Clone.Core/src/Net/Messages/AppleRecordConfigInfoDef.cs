/*
 * Describes a block with no header or message id: three Int32 grades, one more Int32 grade and an
 * Int64 value, written and read in that order.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Derives from WireStruct rather than NetMsg, so it has no MsgID, no header field and no
    /// WireMsgId.
    /// </summary>
    public sealed class AppleRecordConfigInfoDef : WireStruct
    {
        public const string LuaClass = "AppleRecordConfigInfoDef";
        public const string LuaModule = "AppleMsgs.lua";
        
        public int[] iBigWinGrade = new int[3];
        public int iEpicWinGrade;
        public long iBetJQ;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        
        public AppleRecordConfigInfoDef()
        {
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            // Exactly three grades are written. The loop bound and the array length must stay
            // equal to 3 together.
            WireInit.CheckLength(iBigWinGrade, 3, "AppleRecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++)
            {
                w.Int32(iBigWinGrade[i]);
            }
            w.Int32(iEpicWinGrade);
            w.Int64(iBetJQ);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++)
            {
                iBigWinGrade[i] = r.Int32();
            }
            iEpicWinGrade = r.Int32();
            iBetJQ = r.Int64();
        }
    }
}
