/*
 * Describes a headerless block: round id, open-row count, a 6-by-6 Int32 grid and a difficulty
 * level. Its bytes begin directly with iRoundID because, being a WireStruct, it writes no header.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleRecordMsgDef : WireStruct
    {
        public const string LuaClass = "AppleRecordMsgDef";
        public const string LuaModule = "AppleMsgs.lua";
        
        public int iRoundID;
        /// <summary>
        /// A single Int32 written before the grid. The grid itself is always sent in full at 36
        /// values, whatever this count holds.
        /// </summary>
        public int iOpenRowCount;
        public int[][] iGridInfo = WireInit.Rows<int[]>(6, () => new int[6]);
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        
        public AppleRecordMsgDef()
        {
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iRoundID);
            w.Int32(iOpenRowCount);
            // Both dimensions are checked, the outer array once and each row inside the loop.
            WireInit.CheckLength(iGridInfo, 6, "AppleRecordMsgDef.iGridInfo");
            for (int i = 0; i < 6; i++)
            {
                WireInit.CheckLength(iGridInfo[i], 6, "AppleRecordMsgDef.iGridInfo");
                for (int _j = 0; _j < 6; _j++)
                {
                    w.Int32(iGridInfo[i][_j]);
                }
            }
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            iRoundID = r.Int32();
            iOpenRowCount = r.Int32();
            // The read rebuilds the grid row by row from fresh arrays, leaving any previously held
            // grid unchanged.
            iGridInfo = new int[6][];
            for (int i = 0; i < 6; i++)
            {
                iGridInfo[i] = new int[6];
                for (int _j = 0; _j < 6; _j++)
                {
                    iGridInfo[i][_j] = r.Int32();
                }
            }
            iDifficultLevel = r.Int32();
        }
    }
}
