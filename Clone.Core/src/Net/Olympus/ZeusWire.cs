/*
 * Maps the scene's own round, base-info, prize-note and item-info objects to their wire messages
 * and back, and builds the spin start request from a bet state. Going to the wire, board arrays
 * are taken through the board's copy methods and item rows are cloned. Coming back, config arrays
 * and item rows are cloned, so those arrays are not shared with the decoded message. Base-info
 * notice conversions reuse the SlotBaseInfo pair for their nested config block and pass the epic
 * win grade beside it.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Net.Messages;
using Clone.Core.Olympus;

namespace Clone.Core.Net.Olympus
{
    /// <summary>
    /// Converts the scene's typed round, base info and item info to and from their wire msgs, and builds
    /// the spin request.
    /// </summary>
    public static class ZeusWire
    {
        /// <summary>Round -> wire, with copies of the board's arrays.</summary>
        public static ZeusGameInfoNoticeDef ToWire(ZeusRoundInfo r)
        {
            if (r is null)
                throw new ArgumentNullException(nameof(r));
            return new ZeusGameInfoNoticeDef
            {
                iGameType = r.GameType,
                iFreeTotalRound = r.FreeTotalRound,
                iFreeTimes = r.FreeTimes,
                lFreeTotalWin = r.FreeTotalWin,
                iAddExp = r.AddExp,
                szResult = r.Board.SymbolsCopy(),
                szPosItems = r.Board.MultipliersCopy(),
                iRoundNum = r.RoundNum,
                lRoundWin = r.RoundWin,
                iRoundMultiple = r.RoundMultiple,
                lSpinWin = r.SpinWin,
                iSpinMultiple = r.SpinMultiple,
                iFreeGameMultiple = r.FreeGameMultiple,
                lScatterWin = r.ScatterWin,
            };
        }

        /// <summary>
        /// szResult and szPosItems are passed straight to the ZeusBoard constructor, with no copy
        /// made here.
        /// </summary>
        public static ZeusRoundInfo FromWire(ZeusGameInfoNoticeDef m)
        {
            if (m is null)
                throw new ArgumentNullException(nameof(m));
            return new ZeusRoundInfo
            {
                GameType = m.iGameType,
                FreeTotalRound = m.iFreeTotalRound,
                FreeTimes = m.iFreeTimes,
                FreeTotalWin = m.lFreeTotalWin,
                AddExp = m.iAddExp,
                Board = new ZeusBoard(m.szResult, m.szPosItems),
                RoundNum = m.iRoundNum,
                RoundWin = m.lRoundWin,
                RoundMultiple = m.iRoundMultiple,
                SpinWin = m.lSpinWin,
                SpinMultiple = m.iSpinMultiple,
                FreeGameMultiple = m.iFreeGameMultiple,
                ScatterWin = m.lScatterWin,
            };
        }

        /// <summary>SlotBaseInfo -> wire config block, copied into the wire's fixed arrays.</summary>
        public static SlotBaseInfoBase ToWire(SlotBaseInfo b)
        {
            if (b is null)
                throw new ArgumentNullException(nameof(b));
            // Scalars map one to one. The four arrays are then copied into the arrays the new wire
            // object already holds, because Fill copies elements and never replaces the
            // destination array.
            var wire = new SlotBaseInfoBase
            {
                iGameType = b.GameType,
                iUnitBet = b.UnitBet,
                iBetNum = b.BetNum,
                iLineNum = b.LineNum,
                iFreeTotalRound = b.FreeTotalRound,
                iFreeTotalWin = b.FreeTotalWin,
                iFreeTimes = b.FreeTimes,
                iMaxBetIndex = b.MaxBetIndex,
                iMinBetIndex = b.MinBetIndex,
            };
            // A null source array leaves that wire array as constructed, and a shorter one fills
            // only its front. For example, three grades into a five-slot wire array set slots 0 to
            // 2 and leave slots 3 and 4 unchanged.
            Fill(b.BigWinGrade, wire.iBigWinGrade, "iBigWinGrade");
            Fill(b.AutoSpinTimes, wire.iAutoSpinTimes, "iAutoSpinTimes");
            Fill(b.BetPerReel, wire.iBetPerReel, "iBetPerReel");
            Fill(b.BetScopes, wire.iBetScopes, "iBetScopes");
            return wire;
        }

        public static SlotBaseInfo FromWire(SlotBaseInfoBase w, int epicWinGrade)
        {
            if (w is null)
                throw new ArgumentNullException(nameof(w));
            // The four config arrays are cloned, so later edits to the wire message do not reach
            // the SlotBaseInfo. epicWinGrade comes from the caller, which for a notice is the
            // notice's iEpicWinGrade.
            return new SlotBaseInfo(
                (int[])w.iBigWinGrade.Clone(), w.iGameType, w.iUnitBet, w.iBetNum, w.iLineNum,
                w.iFreeTotalRound, w.iFreeTotalWin, w.iFreeTimes, (int[])w.iAutoSpinTimes.Clone(),
                (int[])w.iBetPerReel.Clone(), (long[])w.iBetScopes.Clone(), w.iMaxBetIndex, w.iMinBetIndex, epicWinGrade);
        }

        public static ZeusBaseInfoNoticeDef ToWire(ZeusBaseInfoNotice n)
        {
            if (n is null)
                throw new ArgumentNullException(nameof(n));
            // The prize note count is taken from the list's Count, and the notes are appended
            // after construction. The two agree whenever prizeNoteArr starts out empty.
            var msg = new ZeusBaseInfoNoticeDef
            {
                baseInfo = ToWire(n.BaseInfo),
                szResult = n.Board.SymbolsCopy(),
                szPosItems = n.Board.MultipliersCopy(),
                iRoundNum = n.RoundNum,
                lRoundWin = n.RoundWin,
                iRoundMultiple = n.RoundMultiple,
                lSpinWin = n.SpinWin,
                iSpinMultiple = n.SpinMultiple,
                iFreeGameMultiple = n.FreeGameMultiple,
                iPrizeNoteCount = n.PrizeNotes.Count,
                iEpicWinGrade = n.EpicWinGrade,
            };
            // Wire and scene prize notes share the name ZeusPrizeNote, so both are written with
            // full namespaces. Each note becomes a new wire note field by field.
            foreach (var note in n.PrizeNotes)
                msg.prizeNoteArr.Add(new global::Clone.Core.Net.Messages.ZeusPrizeNote { iItemId = note.ItemId, iCount = note.Count, lPrizeNum = note.PrizeNum });
            return msg;
        }

        public static ZeusBaseInfoNotice FromWire(ZeusBaseInfoNoticeDef m)
        {
            if (m is null)
                throw new ArgumentNullException(nameof(m));
            var notes = new List<global::Clone.Core.Olympus.ZeusPrizeNote>();
            // Notes are rebuilt from the list itself and iPrizeNoteCount is not read, so a count
            // that disagrees with the list has no effect on the result.
            foreach (var note in m.prizeNoteArr)
                notes.Add(new global::Clone.Core.Olympus.ZeusPrizeNote(note.iItemId, note.iCount, note.lPrizeNum));
            return new ZeusBaseInfoNotice(
                FromWire(m.baseInfo, m.iEpicWinGrade),
                new ZeusBoard(m.szResult, m.szPosItems),
                m.iRoundNum, m.lRoundWin, m.iRoundMultiple, m.lSpinWin, m.iSpinMultiple, m.iFreeGameMultiple, notes);
        }

        /// <summary>The item info msg's ten rows of three.</summary>
        public static ZeusGameItemInfoDef ItemInfoToWire(int[][] itemInfos)
        {
            if (itemInfos is null)
                throw new ArgumentNullException(nameof(itemInfos));
            // Only ten rows of three are accepted. A row of four at index 5 throws after rows 0 to
            // 4 were already copied into a message that is then discarded. Each valid row is
            // cloned, so the message does not share arrays with the caller.
            if (itemInfos.Length != 10)
                throw new ArgumentException("0xA013 carries 10 rows", nameof(itemInfos));
            var msg = new ZeusGameItemInfoDef();
            for (var i = 0; i < 10; i++)
            {
                if (itemInfos[i] is null || itemInfos[i].Length != 3)
                    throw new ArgumentException("each 0xA013 row has 3 values", nameof(itemInfos));
                msg.iItemInfos[i] = (int[])itemInfos[i].Clone();
            }
            return msg;
        }

        public static int[][] ItemInfoFromWire(ZeusGameItemInfoDef m)
        {
            if (m is null)
                throw new ArgumentNullException(nameof(m));
            // The row count follows the wire array's length, row lengths are not checked here, and
            // each row is cloned.
            var rows = new int[m.iItemInfos.Length][];
            for (var i = 0; i < rows.Length; i++)
                rows[i] = (int[])m.iItemInfos[i].Clone();
            return rows;
        }

        /// <summary>The spin request, from the game type and the bet's request fields.</summary>
        public static SlotGameStartReqDef StartRequest(int iType, ZeusBetState bet)
        {
            if (bet is null)
                throw new ArgumentNullException(nameof(bet));
            // iType fills iGameType, iUnitBet takes the bet state's StartRequestBetIndexField, and
            // llBetJQ takes its StartRequestBetJqField.
            return new SlotGameStartReqDef { iGameType = iType, iUnitBet = bet.StartRequestBetIndexField, llBetJQ = bet.StartRequestBetJqField };
        }

        private static void Fill(int[] src, int[] dst, string field)
        {
            // A null source is skipped, not an error. A longer source throws and names the field:
            // five values into a four-slot array report "has 5 values, the wire holds 4".
            if (src is null)
                return;
            if (src.Length > dst.Length)
                throw new ArgumentException(field + " has " + src.Length + " values, the wire holds " + dst.Length);
            Array.Copy(src, dst, src.Length);
        }

        private static void Fill(long[] src, long[] dst, string field)
        {
            // Same rule as the int overload, used for the long-valued iBetScopes.
            if (src is null)
                return;
            if (src.Length > dst.Length)
                throw new ArgumentException(field + " has " + src.Length + " values, the wire holds " + dst.Length);
            Array.Copy(src, dst, src.Length);
        }
    }
}
