/*
 * Defines the Zeus slot wire types. The game info notice carries spin and free-game results, the
 * item info carries a fixed 10-by-3 grid, and the prize note is a headerless struct of three
 * fields. Each message writes its header first, then its fields in a fixed order, and ReadFields
 * must read them back in exactly that order. Fixed-size arrays are length-checked against their
 * declared size before writing and newly allocated on reading.
 */
using System;
using Clone.Core.Net.Wire;
namespace Clone.Core.Net.Messages
{
// ---- ZeusGameInfoNoticeDef ----
    public sealed class ZeusGameInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "ZeusGameInfoNoticeDef";
        public const string LuaModule = "ZeusSlotMsg.lua";
        public const ushort MsgID = 40978;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameType;
        public int iFreeTotalRound;
        public int iFreeTimes;
        public long lFreeTotalWin;
        /// <summary>
        /// The array must hold exactly 30 entries, the count that WriteFields checks and that both
        /// loops use.
        /// </summary>
        public int[] szResult = new int[30];
        public int iAddExp;
        public int[] szPosItems = new int[30];
        public int iRoundNum;
        public long lRoundWin;
        public int iRoundMultiple;
        public long lSpinWin;
        public int iSpinMultiple;
        public int iFreeGameMultiple;
        public long lScatterWin;
        public ZeusGameInfoNoticeDef()
        {
            this.msgHeadInfo.cVersion = 3; this.msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// After the header, the wire order runs: three Int32, one Int64, iAddExp, then 60 Int32
        /// from the two arrays, and the remaining round and spin fields. That makes 68 Int32 and 4
        /// Int64 values in all.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iGameType);
            w.Int32(this.iFreeTotalRound);
            w.Int32(this.iFreeTimes);
            w.Int64(this.lFreeTotalWin);
            // iAddExp is written before szResult even though it is declared after it. The wire
            // follows this method's order, not the order of the declarations.
            w.Int32(this.iAddExp);
            WireInit.CheckLength(this.szResult, 30, "ZeusGameInfoNoticeDef.szResult");
            for (int __i = 0; __i < 30; __i++) { w.Int32(this.szResult[__i]); } // szResult
            WireInit.CheckLength(this.szPosItems, 30, "ZeusGameInfoNoticeDef.szPosItems");
            for (int __i = 0; __i < 30; __i++) { w.Int32(this.szPosItems[__i]); } // szPosItems
            w.Int32(this.iRoundNum);
            w.Int64(this.lRoundWin);
            w.Int32(this.iRoundMultiple);
            w.Int64(this.lSpinWin);
            w.Int32(this.iSpinMultiple);
            w.Int32(this.iFreeGameMultiple);
            w.Int64(this.lScatterWin);
        }

        /// <summary>
        /// Every read matches the write order one to one, so reordering a field in either method
        /// alone shifts all the values that follow it.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iGameType = r.Int32();
            this.iFreeTotalRound = r.Int32();
            this.iFreeTimes = r.Int32();
            this.lFreeTotalWin = r.Int64();
            this.iAddExp = r.Int32();
            // New arrays replace the old ones, so an array handed out before the read keeps its
            // old values.
            this.szResult = new int[30];
            for (int __i = 0; __i < 30; __i++) { this.szResult[__i] = r.Int32(); } // szResult
            this.szPosItems = new int[30];
            for (int __i = 0; __i < 30; __i++) { this.szPosItems[__i] = r.Int32(); } // szPosItems
            this.iRoundNum = r.Int32();
            this.lRoundWin = r.Int64();
            this.iRoundMultiple = r.Int32();
            this.lSpinWin = r.Int64();
            this.iSpinMultiple = r.Int32();
            this.iFreeGameMultiple = r.Int32();
            this.lScatterWin = r.Int64();
        }
    }
// ---- ZeusGameItemInfoDef ----
    public sealed class ZeusGameItemInfoDef : NetMsg
    {
        public const string LuaClass = "ZeusGameItemInfoDef";
        public const string LuaModule = "ZeusSlotMsg.lua";
        public const ushort MsgID = 40979;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The default is 10 rows of int[3], the sizes WriteFields checks.
        /// </summary>
        public int[][] iItemInfos = WireInit.Rows<int[]>(10, () => new int[3]);
        public ZeusGameItemInfoDef()
        {
            this.msgHeadInfo.cVersion = 3; this.msgHeadInfo.iMsgType = 40979;
        }

        /// <summary>
        /// The grid is written row by row: row i, column j is value number i*3+j. For example,
        /// [2][1] is value 7, counting from 0, out of 30.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(this.iItemInfos, 10, "ZeusGameItemInfoDef.iItemInfos");
            for (int __i = 0; __i < 10; __i++) { WireInit.CheckLength(this.iItemInfos[__i], 3, "ZeusGameItemInfoDef.iItemInfos");
            for (int __j = 0; __j < 3; __j++) { w.Int32(this.iItemInfos[__i][__j]); } } // iItemInfos
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Each row is allocated as it is read, so the grid always comes back as 10 rows of 3.
            this.iItemInfos = new int[10][];
            for (int __i = 0; __i < 10; __i++) { this.iItemInfos[__i] = new int[3];
            for (int __j = 0; __j < 3; __j++) { this.iItemInfos[__i][__j] = r.Int32(); } } // iItemInfos
        }
    }
// ---- ZeusPrizeNote ----
    public sealed class ZeusPrizeNote : WireStruct
    {
        public const string LuaClass = "ZeusPrizeNote";
        public const string LuaModule = "ZeusSlotMsg.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public int iItemId;
        public int iCount;
        public long lPrizeNum;
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(this.iItemId);
            w.Int32(this.iCount);
            w.Int64(this.lPrizeNum);
        }

        /// <summary>
        /// Fields are read in the same order they are written: item ID, count, then prize amount.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            this.iItemId = r.Int32();
            this.iCount = r.Int32();
            this.lPrizeNum = r.Int64();
        }
    }

} // namespace
