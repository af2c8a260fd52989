using System;

namespace Clone.Core.Olympus;

/// <summary>
/// The 30-slot prize tables and the 12 symbol base numbers for one spin.
/// </summary>
/// <remarks>
/// `ClientDefault` carries the default tables and `WithItemInfo` overlays a session's 0xA013 on
/// them.
/// </remarks>
public sealed class ZeusPayTable
{
    public const int CountSlots = 30;

    /// <summary>
    /// Symbol prizes are indexed by count minus 1, scatter prizes by count itself.
    /// </summary>
    private readonly long[][] _itemPrizes;   // [id][count - 1]
    private readonly long[] _scatterPrizes;  // [count]
    private readonly int[] _baseNums;        // [id]

    private ZeusPayTable(long[][] itemPrizes, long[] scatterPrizes, int[] baseNums)
    {
        _itemPrizes = itemPrizes;
        _scatterPrizes = scatterPrizes;
        _baseNums = baseNums;
    }

    // Out-of-range ids and counts read 0.
    public long ItemPrize(int id, int count) =>
        id >= 0 && id < 12 && count >= 1 && count <= CountSlots ? _itemPrizes[id][count - 1] : 0;

    public long ScatterPrize(int count) =>
        count >= 0 && count < CountSlots ? _scatterPrizes[count] : 0;

    public int BaseNum(int id) => id >= 0 && id < 12 ? _baseNums[id] : 0;

    /// <summary>
    /// The default tables, used only where no 0xA013 is available.
    /// </summary>
    public static ZeusPayTable ClientDefault()
    {
        // Ids 0-2 have no base number; every other symbol has 8.
        var baseNums = new int[12];
        for (var i = 3; i <= 11; i++) baseNums[i] = 8;

        var prizes = new long[12][];
        for (var id = 0; id < 12; id++) prizes[id] = new long[CountSlots];
        // Each call sets one symbol: nothing for counts 1-7, then three rising bands.
        SetBands(prizes[3], 5000, 12500, 25000);
        SetBands(prizes[4], 1250, 5000, 12500);
        SetBands(prizes[5], 1000, 2500, 7500);
        SetBands(prizes[6], 750, 1000, 6000);
        SetBands(prizes[7], 500, 750, 5000);
        SetBands(prizes[8], 400, 600, 4000);
        SetBands(prizes[9], 250, 500, 2500);
        SetBands(prizes[10], 200, 450, 2000);
        SetBands(prizes[11], 125, 375, 1000);

        var scatter = new long[CountSlots];
        // Three or four scatters pay 30 and 50; five or more pay 1000.
        scatter[3] = 30;
        scatter[4] = 50;
        for (var c = 5; c < CountSlots; c++) scatter[c] = 1000;

        return new ZeusPayTable(prizes, scatter, baseNums);
    }

    /// <summary>
    /// Overlays a session's 0xA013 rows on the default shape: row 0 is the scatter, rows 1-9 are
    /// ids 3-11.
    /// </summary>
    public ZeusPayTable WithItemInfo(int[][] itemInfos)
    {
        if (itemInfos == null) throw new ArgumentNullException(nameof(itemInfos));
        // Ten rows of three values: the scatter and ids 3-11.
        if (itemInfos.Length != 10) throw new ArgumentException("0xA013 carries 10 rows", nameof(itemInfos));
        foreach (var row in itemInfos)
        {
            if (row == null || row.Length != 3)
                throw new ArgumentException("each 0xA013 row has 3 values", nameof(itemInfos));
        }

        var prizes = new long[12][];
        // Copies so the default table is never changed; ids 0-2 keep their defaults.
        for (var i = 0; i < 12; i++) prizes[i] = (long[])_itemPrizes[i].Clone();

        // Counts 3-4 pay the scatter row's first two values, 5 and up its third.
        var scatter = new long[CountSlots];
        for (var c = 0; c < CountSlots; c++)
        {
            if (c < 3) scatter[c] = 0;
            else if (c < 5) scatter[c] = itemInfos[0][c - 3];
            else scatter[c] = itemInfos[0][2];
        }

        // Row id - 2 for ids 3-11, one value per band.
        for (var id = 3; id <= 11; id++)
        {
            // Id 3 reads row 1 and id 11 row 9.
            var row = itemInfos[id - 2];
            var copy = new long[CountSlots];
            for (var c = 0; c < CountSlots; c++)
            {
                var band = NormalItemPrizesBand(c);
                // Band 0 pays nothing; bands 1-3 take the row's three values.
                copy[c] = band == 0 ? 0 : row[band - 1];
            }
            prizes[id] = copy;
        }

        return new ZeusPayTable(prizes, scatter, (int[])_baseNums.Clone());
    }

    // 0 for slots 0-6, 1 for 7-8, 2 for 9-10, 3 for 11+.
    private static int NormalItemPrizesBand(int j)
    {
        if (j <= 6) return 0;
        if (j <= 8) return 1;
        if (j <= 10) return 2;
        return 3;
    }

    private static void SetBands(long[] row, long band1, long band2, long band3)
    {
        for (var c = 0; c < CountSlots; c++)
        {
            if (c <= 6) row[c] = 0;
            else if (c <= 8) row[c] = band1;
            else if (c <= 10) row[c] = band2;
            else row[c] = band3;
        }
    }
}
