/*
 * Works out the board that follows a winning round. Flagged cells other than scatters are removed,
 * the cells above them drop down, and new symbols fill the top of the column. Plan lists the
 * removals and drops for each column, Refill builds the resulting board from a supplier of new
 * cells, and IsConsistentRefill checks a given next board against the same rule. All of them take
 * a flags array indexed like the board's cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// One column's share of a tumble; each entry in Falls pairs a surviving row with the row it
    /// lands on.
    /// </summary>
    public sealed class ZeusColumnRefill
    {
        public int Col { get; }

        public IReadOnlyList<int> RemovedRows { get; }

        public IReadOnlyList<KeyValuePair<int, int>> Falls { get; }

        public int NewCount => RemovedRows.Count;

        internal ZeusColumnRefill(int col, List<int> removed, List<KeyValuePair<int, int>> falls)
        {
            Col = col;
            RemovedRows = removed;
            Falls = falls;
        }
    }

    public static class ZeusTumble
    {
        /// <summary>
        /// Scatters stay on the board even when they are flagged.
        /// </summary>
        public static bool Explodes(int lastSymbol, int lastPosFlag)
        {
            return lastPosFlag == 1 && lastSymbol != ZeusSymbol.Scatter;
        }

        /// <summary>
        /// lastPosFlags must be indexed like the board's cells.
        /// </summary>
        public static bool ColumnRefills(ZeusBoard last, int[] lastPosFlags, int col)
        {
            for (int r = 0; r < ZeusBoard.Rows; r++)
            {
                int i = ZeusBoard.Index(col, r);
                if (Explodes(last.Symbol(i), lastPosFlags[i])) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Columns with nothing removed are left out of the plan.
        /// </summary>
        public static List<ZeusColumnRefill> Plan(ZeusBoard last, int[] lastPosFlags)
        {
            if (lastPosFlags == null || lastPosFlags.Length != ZeusBoard.Cells)
            {
                throw new ArgumentException(ZeusBoard.Cells + " flags expected", nameof(lastPosFlags));
            }
            var plan = new List<ZeusColumnRefill>();
            for (int c = 0; c < ZeusBoard.Cols; c++)
            {
                var removed = new List<int>();
                for (int r = 0; r < ZeusBoard.Rows; r++)
                {
                    int i = ZeusBoard.Index(c, r);
                    if (Explodes(last.Symbol(i), lastPosFlags[i])) { removed.Add(r); }
                }
                if (removed.Count == 0) { continue; }

                var falls = new List<KeyValuePair<int, int>>();
                // A surviving row moves down by the number of removed rows below it. Example: with
                // rows 1 and 3 removed, row 0 lands on row 2, row 2 lands on row 3, and row 4 does
                // not move.
                for (int r = 0; r < ZeusBoard.Rows; r++)
                {
                    if (removed.Contains(r)) { continue; }
                    int empties = 0;
                    foreach (int red in removed) { if (red > r) { empties++; } }
                    if (empties > 0) { falls.Add(new KeyValuePair<int, int>(r, r + empties)); }
                }
                plan.Add(new ZeusColumnRefill(c, removed, falls));
            }
            return plan;
        }

        /// <summary>
        /// Kept cells keep their order and settle at the bottom of the column. newCell(col, row)
        /// supplies a symbol and multiplier pair for each emptied top row, starting at row 0. The
        /// flags array is not length-checked here.
        /// </summary>
        public static ZeusBoard Refill(ZeusBoard last, int[] lastPosFlags,
            Func<int, int, KeyValuePair<int, int>> newCell)
        {
            if (newCell == null) { throw new ArgumentNullException(nameof(newCell)); }
            var symbols = new int[ZeusBoard.Cells];
            var multipliers = new int[ZeusBoard.Cells];
            for (int c = 0; c < ZeusBoard.Cols; c++)
            {
                var keptSymbols = new List<int>();
                var keptMultipliers = new List<int>();
                // This loop counts five rows as a literal rather than from ZeusBoard.Rows.
                for (int r = 0; r < 5; r++)
                {
                    int i = ZeusBoard.Index(c, r);
                    if (!Explodes(last.Symbol(i), lastPosFlags[i]))
                    {
                        keptSymbols.Add(last.Symbol(i));
                        keptMultipliers.Add(last.Multiplier(i));
                    }
                }
                int empties = ZeusBoard.Rows - keptSymbols.Count;
                for (int e = 0; e < empties; e++)
                {
                    KeyValuePair<int, int> cell = newCell(c, e);
                    symbols[ZeusBoard.Index(c, e)] = cell.Key;
                    multipliers[ZeusBoard.Index(c, e)] = cell.Value;
                }
                for (int k = 0; k < keptSymbols.Count; k++)
                {
                    symbols[ZeusBoard.Index(c, empties + k)] = keptSymbols[k];
                    multipliers[ZeusBoard.Index(c, empties + k)] = keptMultipliers[k];
                }
            }
            return new ZeusBoard(symbols, multipliers);
        }

        /// <summary>
        /// Compares only the kept symbols at their settled rows; the new top cells and all
        /// multipliers are not checked.
        /// </summary>
        public static bool IsConsistentRefill(ZeusBoard last, int[] lastPosFlags, ZeusBoard next)
        {
            for (int c = 0; c < ZeusBoard.Cols; c++)
            {
                var kept = new List<int>();
                for (int r = 0; r < ZeusBoard.Rows; r++)
                {
                    int i = ZeusBoard.Index(c, r);
                    if (!Explodes(last.Symbol(i), lastPosFlags[i])) { kept.Add(last.Symbol(i)); }
                }
                int empties = ZeusBoard.Rows - kept.Count;
                for (int k = 0; k < kept.Count; k++)
                {
                    if (next.Symbol(c, empties + k) != kept[k]) { return false; }
                }
            }
            return true;
        }
    }
}
