using System.Collections.Generic;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// One main board as a board source deals it: 20 cells, column-major (cell = column * 4 + row),
    /// and the two features the cells alone do not tell.
    /// </summary>
    public sealed class BillionaireMainDraw
    {
        public int[] Cells { get; set; }

        /// <summary>The random-wild feature put wilds on this board.</summary>
        public bool RandomWild { get; set; }

        /// <summary>The board opens a respin chain.</summary>
        public bool RespinTrigger { get; set; }
    }

    /// <summary>
    /// One respin board: 25 cells, row-major (cell = row * 5 + column), and the items of each cash
    /// box inside the collector, in cell order.
    /// </summary>
    public sealed class BillionaireRespinDraw
    {
        public int[] Cells { get; set; }

        public List<int[]> BoxItems { get; set; } = new List<int[]>();
    }
}
