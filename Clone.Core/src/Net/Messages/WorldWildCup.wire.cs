/*
 * Defines four message types for one game's network protocol, each a NetMsg that exposes a wire
 * name, a module name and a message ID, writes its public fields through a WireWriter and reads
 * them back through a WireReader. WriteFields and ReadFields go through the fields in the same
 * fixed order, and arrays go element by element with fixed counts, so the two methods must be
 * changed together. Three of the classes begin with a MsgHeadDef whose iMsgType the constructor
 * sets to the class's MsgID, and they return it from WireHeader. The record message has no header
 * and starts with the result arrays. ReadFields always puts newly allocated arrays and structs
 * into the fields rather than filling the existing ones.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Unlike WorldWildCupInfoNoticeDef, iBallPos here is an array of 60 rather than a single int,
    /// there is no iGameType, iFreeTotalRound, iLastSepEventType or iKickCount, and only this class
    /// carries baseInfo, iEpicWinGrade and iBetIndex.
    /// </summary>
    public sealed class WorldWildCupBaseInfoNoticeDef : NetMsg
    {
        /// <summary>
        /// Returned as WireName. LuaModule holds the same value in all four classes.
        /// </summary>
        public const string LuaClass = "WorldWildCupBaseInfoNoticeDef";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        /// <summary>
        /// The constructor writes the same literal into msgHeadInfo.iMsgType, so the two values
        /// have to change together.
        /// </summary>
        public const ushort MsgID = 40980;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        /// <summary>
        /// Returns the field itself, so after ReadFields it gives the decoded header, not the
        /// instance the constructor filled in.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>訊息頭</summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();// 訊息頭
        /// <summary>基礎資訊</summary>
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();// 基礎資訊
        /// <summary>開獎結果 (45)</summary>
        public int[] iResult = new int[45];// 開獎結果 (45)
        /// <summary>中獎區域 (45)</summary>
        public int[] iPosFlags = new int[45];// 中獎區域 (45)
        /// <summary>回合 </summary>
        public int iRoundNum;// 回合 
        /// <summary>該回合免費次數 </summary>
        public int iFreeTimes;// 該回合免費次數 
        /// <summary>事件類型</summary>
        public int iSepEventType;// 事件類型
        /// <summary>球圖示</summary>
        public int[] iBallPos = new int[60];// 球圖示
        /// <summary>賠率</summary>
        public int iBallMutiple;// 賠率
        /// <summary>(玩家)分數</summary>
        public int iMyScore;// (玩家)分數
        /// <summary>(對手)分數</summary>
        public int iOtherScore;// (對手)分數
        /// <summary>一般遊戲贏分 (金額)</summary>
        public long iSpinWin;// 一般遊戲贏分 (金額)
        /// <summary>一般遊戲贏分 (列數)</summary>
        public long iRoundWin;// 一般遊戲贏分 (列數)
        /// <summary>免費遊戲贏分</summary>
        public long iFreeTotalWin;// 免費遊戲贏分
        /// <summary>消除贏分 (25)</summary>
        public long[] llRemoveWin = new long[25];// 消除贏分 (25)
        public int iEpicWinGrade;
        /// <summary>下注線註</summary>
        public int iBetIndex;// 下注線註

        /// <summary>
        /// Sets header defaults for a message built locally; a message filled by ReadFields carries
        /// the header that was read instead.
        /// </summary>
        public WorldWildCupBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// After the two structs this emits 158 Int32 values (90 for the two grids, 60 for
        /// iBallPos, 8 scalars) and 28 Int64 values (3 totals plus 25 removal wins).
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The header goes first and baseInfo second; ReadFields expects them in that order.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            // The loop reads indices 0 to 44 only, so an array shorter than 45 can't be written in
            // full and any entries past index 44 are never written; the count passed to
            // CheckLength matches the loop bound and must change with it.
            WireInit.CheckLength(iResult, 45, "WorldWildCupBaseInfoNoticeDef.iResult");
            for (int i = 0; i < 45; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 45, "WorldWildCupBaseInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 45; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int32(iFreeTimes);
            w.Int32(iSepEventType);
            WireInit.CheckLength(iBallPos, 60, "WorldWildCupBaseInfoNoticeDef.iBallPos");
            for (int i = 0; i < 60; i++) w.Int32(iBallPos[i]);
            w.Int32(iBallMutiple);
            w.Int32(iMyScore);
            w.Int32(iOtherScore);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(llRemoveWin, 25, "WorldWildCupBaseInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 25; i++) w.Int64(llRemoveWin[i]);
            // iEpicWinGrade sits between llRemoveWin and iBetIndex in both methods.
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
        }

        /// <summary>
        /// Mirrors WriteFields step by step; a field read out of place would shift every value
        /// after it.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // Each struct is read into a new instance that replaces the field, so code holding the
            // old header or baseInfo object won't see the decoded values.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            // The array is reallocated at its fixed size whatever the field held before, so a
            // decoded message always has arrays of the declared lengths.
            iResult = new int[45];
            for (int i = 0; i < 45; i++) iResult[i] = r.Int32();
            iPosFlags = new int[45];
            for (int i = 0; i < 45; i++) iPosFlags[i] = r.Int32();
            iRoundNum = r.Int32();
            iFreeTimes = r.Int32();
            iSepEventType = r.Int32();
            iBallPos = new int[60];
            for (int i = 0; i < 60; i++) iBallPos[i] = r.Int32();
            iBallMutiple = r.Int32();
            iMyScore = r.Int32();
            iOtherScore = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[25];
            for (int i = 0; i < 25; i++) llRemoveWin[i] = r.Int64();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
        }
    }

    /// <summary>開獎結果</summary>
    public sealed class WorldWildCupGameInfoRecordMsg : NetMsg
    {
        /// <summary>
        /// This message has no MsgHeadDef field and doesn't override WireHeader, so its payload
        /// begins directly with iResult.
        /// </summary>
        public const string LuaClass = "WorldWildCupGameInfoRecordMsg";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        /// <summary>
        /// Because there is no header, this ID is never copied into an iMsgType.
        /// </summary>
        public const ushort MsgID = 65533;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        /// <summary>開獎結果 (45)</summary>
        public int[] iResult = new int[45];// 開獎結果 (45)
        /// <summary>中獎區域 (45)</summary>
        public int[] iPosFlags = new int[45];// 中獎區域 (45)
        /// <summary>回合</summary>
        public int iRoundNum;// 回合
        /// <summary>遊戲類別</summary>
        public int iGameType;// 遊戲類別
        /// <summary>免費次數</summary>
        public int iFreeTimes;// 免費次數
        /// <summary>已進入的回合</summary>
        public int iFreeTotalRound;// 已進入的回合
        /// <summary>中獎類型( 2 進球,3超級進球, 4 失球,  5 超級失球)</summary>
        public int iLastSepEventType;// 中獎類型( 2 進球,3超級進球, 4 失球,  5 超級失球)
        /// <summary>事件類型</summary>
        public int iSepEventType;// 事件類型
        /// <summary>球圖示</summary>
        public int iBallPos;// 球圖示
        /// <summary>賠率</summary>
        public int iBallMutiple;// 賠率
        /// <summary>(玩家)分數</summary>
        public int iMyScore;// (玩家)分數
        /// <summary>(對手)分數</summary>
        public int iOtherScore;// (對手)分數
        /// <summary>踢球次數 剩下</summary>
        public int iKickCount;// 踢球次數 剩下
        /// <summary>一般遊戲贏分 (金額)</summary>
        public long iSpinWin;// 一般遊戲贏分 (金額)
        /// <summary>一般遊戲贏分 (列數)</summary>
        public long iRoundWin;// 一般遊戲贏分 (列數)
        /// <summary>免費遊戲贏分</summary>
        public long iFreeTotalWin;// 免費遊戲贏分
        /// <summary>消除贏分 (25)</summary>
        public long[] llRemoveWin = new long[25];// 消除贏分 (25)

        /// <summary>
        /// Nothing needs setting here: scalars start at zero and the field initializers allocate
        /// the arrays.
        /// </summary>
        public WorldWildCupGameInfoRecordMsg() { }

        /// <summary>
        /// Emits the same field sequence as WorldWildCupInfoNoticeDef minus its header: 101 Int32
        /// values (90 for the grids and 11 scalars) followed by 28 Int64 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iResult, 45, "WorldWildCupGameInfoRecordMsg.iResult");
            for (int i = 0; i < 45; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 45, "WorldWildCupGameInfoRecordMsg.iPosFlags");
            for (int i = 0; i < 45; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int32(iGameType);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int32(iLastSepEventType);
            w.Int32(iSepEventType);
            // Here iBallPos is a single Int32, whereas WorldWildCupBaseInfoNoticeDef writes 60 of
            // them.
            w.Int32(iBallPos);
            w.Int32(iBallMutiple);
            w.Int32(iMyScore);
            w.Int32(iOtherScore);
            w.Int32(iKickCount);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            WireInit.CheckLength(llRemoveWin, 25, "WorldWildCupGameInfoRecordMsg.llRemoveWin");
            for (int i = 0; i < 25; i++) w.Int64(llRemoveWin[i]);
        }

        /// <summary>
        /// Reads back exactly what WriteFields emits, in the same order, with no header struct
        /// first.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iResult = new int[45];
            for (int i = 0; i < 45; i++) iResult[i] = r.Int32();
            iPosFlags = new int[45];
            for (int i = 0; i < 45; i++) iPosFlags[i] = r.Int32();
            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iLastSepEventType = r.Int32();
            iSepEventType = r.Int32();
            iBallPos = r.Int32();
            iBallMutiple = r.Int32();
            iMyScore = r.Int32();
            iOtherScore = r.Int32();
            iKickCount = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[25];
            for (int i = 0; i < 25; i++) llRemoveWin[i] = r.Int64();
        }
    }

    /// <summary>遊戲項目 (7)</summary>
    public sealed class WorldWildCupGameItemInfoNoticeDef : NetMsg
    {
        /// <summary>
        /// Carries only the header and a 7 by 12 table of ints.
        /// </summary>
        public const string LuaClass = "WorldWildCupGameItemInfoNoticeDef";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        public const ushort MsgID = 40979;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        /// <summary>
        /// Returns the live field, which ReadFields replaces with the decoded header.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>訊息頭</summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();// 訊息頭
        /// <summary>倍數表</summary>
        public int[][] iItemInfos = WireInit.Rows(7, () => new int[12]); // 倍數表

        /// <summary>
        /// Same header defaults as the other noticed messages, with iMsgType equal to this class's
        /// MsgID.
        /// </summary>
        public WorldWildCupGameItemInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40979;
        }

        /// <summary>
        /// The table goes row by row: all 12 values of row 0, then row 1 and so on, 84 Int32 values
        /// in total; for example iItemInfos[1][0] is the 13th value written.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The outer array is checked against 7 rows before any row is touched, since the loop
            // reads indices 0 to 6.
            WireInit.CheckLength(iItemInfos, 7, "WorldWildCupGameItemInfoNoticeDef.iItemInfos");
            for (int i = 0; i < 7; i++)
            {
                // Rows of a jagged array are separate arrays that may differ in length, so each
                // one is checked against 12 on its own.
                WireInit.CheckLength(iItemInfos[i], 12, "WorldWildCupGameItemInfoNoticeDef.iItemInfos");
                for (int j = 0; j < 12; j++) w.Int32(iItemInfos[i][j]);
            }
        }

        /// <summary>
        /// Reads the header and then the 84 table values in the same row-major order WriteFields
        /// uses.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Builds a new jagged array of 7 new rows, replacing the one created by the field
            // initializer or set by the caller.
            iItemInfos = new int[7][];
            for (int i = 0; i < 7; i++)
            {
                // Each row is allocated at 12 entries before its values are read.
                iItemInfos[i] = new int[12];
                for (int j = 0; j < 12; j++) iItemInfos[i][j] = r.Int32();
            }
        }
    }

    /// <summary>一般遊戲開獎結果</summary>
    public sealed class WorldWildCupInfoNoticeDef : NetMsg
    {
        /// <summary>
        /// Same payload as WorldWildCupGameInfoRecordMsg, with a MsgHeadDef in front of it.
        /// </summary>
        public const string LuaClass = "WorldWildCupInfoNoticeDef";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        public const ushort MsgID = 40978;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        /// <summary>
        /// Returns the current msgHeadInfo, which ReadFields replaces.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>訊息頭</summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();// 訊息頭
        /// <summary>開獎結果 (45)</summary>
        public int[] iResult = new int[45];// 開獎結果 (45)
        /// <summary>中獎區域 (45)</summary>
        public int[] iPosFlags = new int[45];// 中獎區域 (45)
        /// <summary>回合</summary>
        public int iRoundNum;// 回合
        /// <summary>遊戲類別</summary>
        public int iGameType;// 遊戲類別
        /// <summary>免費次數</summary>
        public int iFreeTimes;// 免費次數
        /// <summary>已進入的回合</summary>
        public int iFreeTotalRound;// 已進入的回合
        /// <summary>中獎類型( 2 進球,3超級進球, 4 失球,  5 超級失球)</summary>
        public int iLastSepEventType;// 中獎類型( 2 進球,3超級進球, 4 失球,  5 超級失球)
        /// <summary>事件類型</summary>
        public int iSepEventType;// 事件類型
        /// <summary>球圖示</summary>
        public int iBallPos;// 球圖示
        /// <summary>賠率</summary>
        public int iBallMutiple;// 賠率
        /// <summary>(玩家)分數</summary>
        public int iMyScore;// (玩家)分數
        /// <summary>(對手)分數</summary>
        public int iOtherScore;// (對手)分數
        /// <summary>踢球次數 剩下</summary>
        public int iKickCount;// 踢球次數 剩下
        /// <summary>一般遊戲贏分 (金額)</summary>
        public long iSpinWin;// 一般遊戲贏分 (金額)
        /// <summary>一般遊戲贏分 (列數)</summary>
        public long iRoundWin;// 一般遊戲贏分 (列數)
        /// <summary>免費遊戲贏分</summary>
        public long iFreeTotalWin;// 免費遊戲贏分
        /// <summary>消除贏分 (25)</summary>
        public long[] llRemoveWin = new long[25];// 消除贏分 (25)

        /// <summary>
        /// A locally built message gets these header values; a decoded one keeps the header it
        /// read.
        /// </summary>
        public WorldWildCupInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// Writes the header struct, then the same 101 Int32 values and 28 Int64 values as the
        /// record message, in the same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Both grid loops run over exactly 45 indices, and the counts passed to CheckLength
            // match them.
            WireInit.CheckLength(iResult, 45, "WorldWildCupInfoNoticeDef.iResult");
            for (int i = 0; i < 45; i++) w.Int32(iResult[i]);
            WireInit.CheckLength(iPosFlags, 45, "WorldWildCupInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 45; i++) w.Int32(iPosFlags[i]);
            w.Int32(iRoundNum);
            w.Int32(iGameType);
            w.Int32(iFreeTimes);
            w.Int32(iFreeTotalRound);
            w.Int32(iLastSepEventType);
            w.Int32(iSepEventType);
            // A single Int32 here, unlike the 60-entry iBallPos in the base info notice.
            w.Int32(iBallPos);
            w.Int32(iBallMutiple);
            w.Int32(iMyScore);
            w.Int32(iOtherScore);
            w.Int32(iKickCount);
            w.Int64(iSpinWin);
            w.Int64(iRoundWin);
            w.Int64(iFreeTotalWin);
            // The 25 removal wins close the payload, and ReadFields reads them last as well.
            WireInit.CheckLength(llRemoveWin, 25, "WorldWildCupInfoNoticeDef.llRemoveWin");
            for (int i = 0; i < 25; i++) w.Int64(llRemoveWin[i]);
        }

        /// <summary>
        /// Mirrors WriteFields; a value read in the wrong place shifts every field after it.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // The header is read into a new MsgHeadDef that replaces the one the constructor set
            // up.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = new int[45];
            for (int i = 0; i < 45; i++) iResult[i] = r.Int32();
            iPosFlags = new int[45];
            for (int i = 0; i < 45; i++) iPosFlags[i] = r.Int32();
            iRoundNum = r.Int32();
            iGameType = r.Int32();
            iFreeTimes = r.Int32();
            iFreeTotalRound = r.Int32();
            iLastSepEventType = r.Int32();
            iSepEventType = r.Int32();
            // Read as one Int32 to match WriteFields here.
            iBallPos = r.Int32();
            iBallMutiple = r.Int32();
            iMyScore = r.Int32();
            iOtherScore = r.Int32();
            iKickCount = r.Int32();
            iSpinWin = r.Int64();
            iRoundWin = r.Int64();
            iFreeTotalWin = r.Int64();
            llRemoveWin = new long[25];
            for (int i = 0; i < 25; i++) llRemoveWin[i] = r.Int64();
        }
    }
}
