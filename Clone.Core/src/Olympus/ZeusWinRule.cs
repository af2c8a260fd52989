/*
 * Evaluates a board for wins. Symbols are counted across the whole board regardless of position,
 * and each id whose count reaches the pay table's base number and pays more than zero becomes a
 * prize item. Scatters are counted separately and pay by their total count. The result holds
 * per-cell win flags, per-item and scatter masks, and the payouts. IsFreeGameTrigger applies the
 * scatter thresholds for entering free games.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// One paying symbol: how many appeared, what it pays and which cells it occupies. Prize is set
    /// equal to BasePrize.
    /// </summary>
    public sealed class ZeusPrizeItem
    {
        private readonly bool[] _cells;

        public int ItemId { get; }

        public int Count { get; }

        public long BasePrize { get; }

        public long Prize { get; }

        public bool Cell(int index) { return _cells[index]; }

        internal ZeusPrizeItem(int itemId, int count, long basePrize, bool[] cells)
        {
            ItemId = itemId;
            Count = count;
            BasePrize = basePrize;
            Prize = basePrize;
            _cells = cells;
        }
    }

    /// <summary>
    /// Output of ZeusWinRule.Parse. The three private flag arrays are exposed only by index or as a
    /// copy.
    /// </summary>
    public sealed class ZeusPrizeResult
    {
        private readonly int[] _posFlags;
        private readonly int[] _scatterPosFlags;
        private readonly int[] _scatterColFlags;

        public IReadOnlyList<ZeusPrizeItem> Items { get; }

        public int ScatterCount { get; }

        public long ScatterPrize { get; }

        public int ScatterBell { get; }

        public bool ScatterWins { get; }

        /// <summary>
        /// The prize of the last item added in Parse, which is the paying symbol with the highest
        /// id, not necessarily the largest prize.
        /// </summary>
        public long LItemPrizeQuirk { get; }

        /// <summary>
        /// One cell mask per item in id order, then the scatter mask if scatters paid, then the
        /// combined mask. The list is empty when nothing pays.
        /// </summary>
        public IReadOnlyList<int[]> PrizeLines { get; }

        public int PosFlag(int index) { return _posFlags[index]; }

        public int[] PosFlagsCopy() { return (int[])_posFlags.Clone(); }

        public int ScatterPosFlag(int index) { return _scatterPosFlags[index]; }

        public int ScatterColFlag(int col) { return _scatterColFlags[col]; }

        public int ItemPrizeCount => Items.Count;

        public long ItemPrizeSum
        {
            get
            {
                long sum = 0;
                foreach (var item in Items) { sum += item.Prize; }
                return sum;
            }
        }

        internal ZeusPrizeResult(List<ZeusPrizeItem> items, int[] posFlags, int scatterCount,
            long scatterPrize, int scatterBell, int[] scatterPosFlags, int[] scatterColFlags,
            bool scatterWins, long lItemPrize, List<int[]> lines)
        {
            Items = items;
            _posFlags = posFlags;
            ScatterCount = scatterCount;
            ScatterPrize = scatterPrize;
            ScatterBell = scatterBell;
            _scatterPosFlags = scatterPosFlags;
            _scatterColFlags = scatterColFlags;
            ScatterWins = scatterWins;
            LItemPrizeQuirk = lItemPrize;
            PrizeLines = lines;
        }
    }

    public static class ZeusWinRule
    {
        public const int MainGame = 0;
        public const int FreeGame = 1;

        public const int FreeTriggerScattersMain = 4;

        public const int FreeTriggerScattersFree = 3;

        /// <summary>
        /// Example: if pay.BaseNum(3) were 8 and nine cells held symbol 3, one item would result
        /// with Count 9 and prize ItemPrize(3, 9), and those nine cells would get flag 1.
        /// </summary>
        public static ZeusPrizeResult Parse(int[] symbols, ZeusPayTable pay)
        {
            if (symbols == null) { throw new ArgumentNullException(nameof(symbols)); }
            if (symbols.Length != ZeusBoard.Cells)
            {
                throw new ArgumentException("a board has " + ZeusBoard.Cells + " cells", nameof(symbols));
            }
            if (pay == null) { throw new ArgumentNullException(nameof(pay)); }

            // Only ids 0 to 11 take part; counts and cells are sized to match.
            const int eventSymbols = 12;

            var posFlags = new int[ZeusBoard.Cells];
            var counts = new int[eventSymbols];

            var cells = new bool[eventSymbols][];
            for (int i = 0; i < eventSymbols; i++) { cells[i] = new bool[ZeusBoard.Cells]; }

            for (int c = 0; c < ZeusBoard.Cols; c++)
            {
                for (int r = 0; r < ZeusBoard.Rows; r++)
                {
                    int index = ZeusBoard.Index(c, r);
                    int symbol = symbols[index];
                    // A symbol id of 12 or more skips only that cell; the rest of the column is
                    // still scanned.
                    if (symbol >= eventSymbols) { continue; }
                    // Empty, wild and negative ids never count toward any symbol.
                    if (symbol == ZeusSymbol.Empty || symbol == ZeusSymbol.Wild || symbol < 0) { continue; }
                    counts[symbol]++;
                    cells[symbol][index] = true;
                }
            }

            var items = new List<ZeusPrizeItem>();
            long topPrize = 0;
            for (int id = 0; id < eventSymbols; id++)
            {
                int n = counts[id];
                // An id below its base number, or one whose prize is zero or less, yields no item
                // and flags no cells.
                if (n <= 0 || n < pay.BaseNum(id)) { continue; }
                long prize = pay.ItemPrize(id, n);
                if (prize <= 0) { continue; }
                items.Add(new ZeusPrizeItem(id, n, prize, cells[id]));
                for (int index = 0; index < ZeusBoard.Cells; index++)
                {
                    if (cells[id][index]) { posFlags[index] = 1; }
                }
                // Overwritten on each added item, so it ends as the last item's prize.
                topPrize = items[items.Count - 1].Prize;
            }

            var scatterPosFlags = new int[ZeusBoard.Cells];
            var scatterColFlags = new int[ZeusBoard.Cols];
            int scatters = 0;
            // Scatters are counted in a second pass; scatterColFlags marks each column that holds
            // at least one.
            for (int c = 0; c < ZeusBoard.Cols; c++)
            {
                for (int r = 0; r < ZeusBoard.Rows; r++)
                {
                    int index = ZeusBoard.Index(c, r);
                    int symbol = symbols[index];
                    if (symbol >= eventSymbols || symbol == ZeusSymbol.Empty) { continue; }
                    if (symbol != ZeusSymbol.Scatter) { continue; }
                    scatters++;
                    scatterColFlags[c] = 1;
                    scatterPosFlags[index] = 1;
                }
            }
            // Scatter cells join the combined win flags only when the scatter count pays.
            long scatterPrize = scatters > 0 ? pay.ScatterPrize(scatters) : 0;
            bool scatterWins = scatterPrize > 0;
            if (scatterWins)
            {
                for (int index = 0; index < ZeusBoard.Cells; index++)
                {
                    if (scatterPosFlags[index] == 1) { posFlags[index] = 1; }
                }
            }

            var lines = new List<int[]>();
            int itemTree = items.Count;
            int scatterTree = scatterWins ? 1 : 0;
            if (itemTree + scatterTree > 0)
            {
                for (int i = 0; i < itemTree; i++)
                {
                    var line = new int[ZeusBoard.Cells];
                    for (int index = 0; index < ZeusBoard.Cells; index++)
                    {
                        line[index] = items[i].Cell(index) ? 1 : 0;
                    }
                    lines.Add(line);
                }
                if (scatterTree > 0) { lines.Add((int[])scatterPosFlags.Clone()); }
                lines.Add((int[])posFlags.Clone());
            }

            // ScatterBell is given the scatter count, so it holds the same value as ScatterCount.
            return new ZeusPrizeResult(items, posFlags, scatters, scatterPrize, scatters,
                scatterPosFlags, scatterColFlags, scatterWins, topPrize, lines);
        }

        public static ZeusPrizeResult Parse(ZeusBoard board, ZeusPayTable pay)
        {
            return Parse(board.SymbolsCopy(), pay);
        }

        /// <summary>
        /// The main game needs 4 scatters and the free game needs 3; any other game type never
        /// triggers.
        /// </summary>
        public static bool IsFreeGameTrigger(ZeusBoard board, int gameType)
        {
            int scatters = board.ScatterCount();
            return (gameType == MainGame && scatters >= FreeTriggerScattersMain)
                || (gameType == FreeGame && scatters >= FreeTriggerScattersFree);
        }
    }
}
