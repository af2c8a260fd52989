namespace Clone.Core.Olympus;

/// <summary>One symbol's prize within a spin: which symbol, how many cells, and what it paid.</summary>
public sealed class ZeusPrizeNote
{
    /// <summary>
    /// The symbol id, as on the board.
    /// </summary>
    public int ItemId { get; }

    public int Count { get; }

    /// <summary>
    /// What this symbol paid in the spin.
    /// </summary>
    public long PrizeNum { get; }

    public ZeusPrizeNote(int itemId, int count, long prizeNum)
    {
        ItemId = itemId;
        Count = count;
        PrizeNum = prizeNum;
    }
}
