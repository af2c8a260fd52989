using System;

namespace Clone.Core.Olympus;

/// <summary>
/// A Zeus board, stored exactly as the wire carries it: 30 cells, index = col * 5 + row, with -1
/// for a cell not yet filled. Symbol 0 is the scatter.
/// </summary>
public sealed class ZeusBoard
{
    public const int Cols = 6;
    public const int Rows = 5;
    public const int Cells = 30;

    private readonly int[] _symbols;

    // The multiplier word carried alongside each cell, 0 = unset.
    private readonly int[] _multipliers;

    public ZeusBoard(int[] symbols, int[] multipliers = null)
    {
        if (symbols == null) throw new ArgumentNullException(nameof(symbols));
        // Exactly 30 cells, six columns of five rows.
        if (symbols.Length != Cells) throw new ArgumentException("a board has 30 cells", nameof(symbols));
        if (multipliers != null && multipliers.Length != Cells)
            throw new ArgumentException("a board has 30 cells", nameof(multipliers));
        _symbols = (int[])symbols.Clone();
        // Missing multipliers read as all zero, which means unset.
        _multipliers = multipliers == null ? new int[Cells] : (int[])multipliers.Clone();
    }

    /// <summary>The symbol id at a flat wire index (0-29).</summary>
    public int Symbol(int index) => _symbols[index];

    /// <summary>The multiplier carried alongside a flat wire index.</summary>
    public int Multiplier(int index) => _multipliers[index];

    /// <summary>The symbol at a column (0-5, left to right) and row (0-4, bottom to top).</summary>
    public int Symbol(int col, int row) => _symbols[Index(col, row)];

    /// <summary>The multiplier carried alongside a column and row.</summary>
    public int Multiplier(int col, int row) => _multipliers[Index(col, row)];

    /// <summary>The 30 symbol ids in wire order. A copy.</summary>
    public int[] SymbolsCopy() => (int[])_symbols.Clone();

    /// <summary>The 30 multiplier words in wire order. A copy.</summary>
    public int[] MultipliersCopy() => (int[])_multipliers.Clone();

    /// <summary>
    /// Column-major: column 2, row 3 is 2 * 5 + 3 = 13.
    /// </summary>
    public static int Index(int col, int row) => col * Rows + row;

    public static int ColOf(int index) => index / Rows;

    public static int RowOf(int index) => index % Rows;

    /// <summary>
    /// The cell a reel slot lands on.
    /// </summary>
    /// <remarks>
    /// Slot 0 is the top of the window and maps to the top row, so it is the wire row reversed.
    /// </remarks>
    public static int IndexOfReelSlot(int col, int slot) => Index(col, Rows - 1 - slot);

    /// <summary>The number of cells the scatter symbol (id 0) fills.</summary>
    public int ScatterCount()
    {
        var n = 0;
        for (var i = 0; i < Cells; i++) if (_symbols[i] == 0) n++;
        return n;
    }

    /// <summary>
    /// The sum of positive cell multipliers.
    /// </summary>
    public int MultiplierSum()
    {
        var n = 0;
        // Zero or negative words do not count.
        for (var i = 0; i < Cells; i++) if (_multipliers[i] > 0) n += _multipliers[i];
        return n;
    }
}
