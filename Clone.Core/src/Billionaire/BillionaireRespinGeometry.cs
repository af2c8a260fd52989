using System;
using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// Where things stand on the 5x5 respin board (cell = row * 5 + column) and how far the
    /// collector, a size x size square anchored at its top-left cell pos, moves to reach them.
    /// </summary>
    public static class BillionaireRespinGeometry
    {
        private const int Side = BillionaireRespin.BoardSide;

        /// <summary>The cash boxes the collector covers, in cell order.</summary>
        public static IReadOnlyList<int> BoxCellsInCollector(int[] cells, int pos, int size)
        {
            bool[] collector = BillionaireRespin.CollectorCells(pos, size);
            var found = new List<int>();
            for (int i = 0; i < Side * Side && i < cells.Length; i++)
                if (cells[i] == BillionaireIds.Box && collector[i]) found.Add(i);
            return found;
        }

        /// <summary>Every diamond on the board, in cell order.</summary>
        public static IReadOnlyList<int> DiamondCells(int[] cells)
        {
            var found = new List<int>();
            for (int i = 0; i < Side * Side && i < cells.Length; i++)
                if (BillionaireIds.IsDiamond(cells[i])) found.Add(i);
            return found;
        }

        /// <summary>
        /// The nearest anchor whose square covers the cell: each axis moves only as far as it must,
        /// so a covered cell leaves the collector where it is.
        /// </summary>
        public static int MoveToCover(int pos, int size, int cell)
        {
            int row = Toward(pos / Side, cell / Side, size);
            int column = Toward(pos % Side, cell % Side, size);
            return Clamp(row * Side + column, size);
        }

        /// <summary>Rows plus columns the collector moves to cover the cell.</summary>
        public static int MoveCost(int pos, int size, int cell)
        {
            int to = MoveToCover(pos, size, cell);
            return Math.Abs(to / Side - pos / Side) + Math.Abs(to % Side - pos % Side);
        }

        /// <summary>The anchor moved in just far enough for the whole square to fit the board.</summary>
        public static int Clamp(int pos, int size)
        {
            int last = Math.Max(0, Side - size);
            int row = Math.Min(Math.Max(pos / Side, 0), last);
            int column = Math.Min(Math.Max(pos % Side, 0), last);
            return row * Side + column;
        }

        private static int Toward(int from, int target, int size)
        {
            if (target < from) return target;
            if (target >= from + size) return target - size + 1;
            return from;
        }
    }
}
