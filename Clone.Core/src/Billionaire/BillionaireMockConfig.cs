/*
 * Holds the fixture Billionaire server's tuning as constants, shared static tables and a few
 * per-instance properties. The static tables are shared by every instance, so changing one element
 * changes it for every server in the process. Only the instance properties differ per config.
 * Several tables come in pairs that must stay the same length: a value list with its weight list,
 * or one entry or row per reel.
 */
namespace Clone.Core.Billionaire
{
    /// <summary>
    /// The dials of a fixture server: trigger rates, weight tables, big-win grades
    /// and reply latency.
    /// </summary>
    public sealed class BillionaireMockConfig
    {
        /// <summary>
        /// The bet indices span the ladder: 0 to 22 covers its 23 entries, and start index 1 picks
        /// 200.
        /// </summary>
        public const int TempMaxBetIndex = 22;
        public const int TempMinBetIndex = 0;
        public const int TempStartBetIndex = 1;
        public const int TempM1Type = 0;
        public const double TempFlaggedRunTopShare = 0.5;
        public const int TempRandomWildRetryGuard = 50;
        public const int TempMaxScatter = 3;
        public const int TempMaxFreeSpins = 200;
        public const int TempRespinStartPos = 3;
        public const double TempBoxInsideCollectorShare = 1.0 / 31.0;

        /// <summary>
        /// The amounts rise in order, so adding or removing an entry means moving TempMaxBetIndex
        /// with it.
        /// </summary>
        public static readonly long[] TempBetLadder = { 100L, 200L, 300L, 500L, 1000L, 2000L,
                                                         3000L, 5000L, 10000L, 20000L, 30000L,
                                                         50000L, 100000L, 200000L, 300000L,
                                                         500000L, 1000000L, 2000000L, 3000000L,
                                                         5000000L, 10000000L, 30000000L,
                                                         100000000L };
        public static readonly int[] TempAutoSpinTimes = { 10, 100, 500, -1, -1 };

        public static readonly int[] TempDiamondConfig = { 5, 9, 12 };

        /// <summary>
        /// These are relative weights, not probabilities: the five sum to 150, so the first weighs
        /// 76/150, about 0.51.
        /// </summary>
        public static readonly double[] TempFlaggedWildCellWeights = { 76, 58, 11, 4, 1 };

        public static readonly double[] TempWildRunWeights = { 487, 191, 198, 175, 159, 157, 124 };

        /// <summary>
        /// Per reel, the chance this spin's scatter is in it.
        /// </summary>
        public static readonly double[] TempScatterColumnRate =
        {
            0.093, 0.097, 0.086, 0.070, 0.075,
        };

        /// <summary>
        /// Every shape sums to 4, and TempColumnShapeWeights holds one weight per shape in this
        /// order, eight each.
        /// </summary>
        public static readonly int[][] TempColumnShapes =
        {
            new int[] { 1, 1, 1, 1 },
            new int[] { 3, 1 },
            new int[] { 1, 3 },
            new int[] { 1, 1, 2 },
            new int[] { 2, 1, 1 },
            new int[] { 4 },
            new int[] { 2, 2 },
            new int[] { 1, 2, 1 },
        };

        public static readonly double[] TempColumnShapeWeights =
        {
            0.24, 0.138, 0.136, 0.131, 0.129, 0.109, 0.065, 0.051,
        };

        /// <summary>
        /// Per reel, the symbol weights.
        /// </summary>
        public static readonly double[][] TempSymbolWeights =
        {
            new double[] { 14.7, 9, 14.3, 12.7, 13.2, 7.6, 8.8, 8.8, 8.6 },
            new double[] { 11, 8.1, 8.8, 7.5, 9.1, 8.7, 7.9, 8.2, 9.6 },
            new double[] { 9.6, 5.1, 6.7, 8.7, 8.5, 10.6, 9.8, 10.2, 10.8 },
            new double[] { 8, 5, 5, 9.8, 9.2, 12.1, 10.8, 10.9, 11.2 },
            new double[] { 7.3, 5.2, 8.6, 11.9, 13.4, 13, 12.1, 13.5, 13 },
        };

        /// <summary>
        /// Three weights that sum to 15, so the first weighs 11/15.
        /// </summary>
        public static readonly double[] TempM1CountOnRespinTrigger = { 11, 1, 3 };

        public static readonly double[] TempMultiplierWildsPerFreeBoard =
        {
            0.516, 0.086, 0.075, 0.118, 0.129, 0.022, 0.054,
        };

        /// <summary>
        /// Pairs by index with TempWildMultiplierWeights, three entries each, so multiplier 2
        /// weighs 0.392.
        /// </summary>
        public static readonly int[] TempWildMultipliers = { 2, 3, 5 };
        public static readonly double[] TempWildMultiplierWeights = { 0.392, 0.357, 0.252 };

        public static readonly double[] TempCoinsPerStep =
        {
            0.053, 0.098, 0.226, 0.203, 0.241, 0.128, 0.053,
        };

        /// <summary>
        /// Four rows of four weights; a zero leaves that entry no weight in its row.
        /// </summary>
        public static readonly double[][] TempDiamondsPerStepByLevel =
        {
            new double[] { 7, 27, 17, 5 },
            new double[] { 24, 16, 6, 4 },
            new double[] { 20, 6, 0, 0 },
            new double[] { 1, 0, 0, 0 },
        };

        public static readonly double[] TempBoxesPerStep = { 106, 23, 4 };

        /// <summary>
        /// Coin value in tenths of the per-coin bet, with its weights.
        /// </summary>
        public static readonly int[] TempCoinValueTenths = { 5, 10, 20, 30, 40, 50, 60, 80, 100, 120, 150, 200 };
        /// <summary>
        /// Pairs by index with TempCoinValueTenths, twelve entries each: a value of 5 tenths, half
        /// the per-coin bet, weighs 0.359.
        /// </summary>
        public static readonly double[] TempCoinValueWeights = { 0.359, 0.237, 0.169, 0.081, 0.054, 0.059, 0.012, 0.012, 0.007, 0.002, 0.002, 0.005 };

        public static readonly int[] TempDiamondValueTenths = { 5, 10, 20, 30, 40, 50, 80, 100, 120 };
        /// <summary>
        /// Pairs by index with TempDiamondValueTenths, nine entries each: a value of 10 tenths, the
        /// full per-coin bet, weighs 0.246.
        /// </summary>
        public static readonly double[] TempDiamondValueWeights = { 0.344, 0.246, 0.189, 0.066, 0.057, 0.074, 0.008, 0.008, 0.008 };

        public static readonly int[] TempBoxItems = { 20050, 20050, 20040, 20050, 20080, 0, 0, 0, 0, 0 };

        /// <summary>
        /// The flat latency of a round reply.
        /// </summary>
        public double TempReplyLatencySeconds { get; set; }

        /// <summary>
        /// The rates are fractions of 1; 0.0046 is roughly one in 217.
        /// </summary>
        public double TempFreeTriggerRate { get; set; } = 0.0046;

        public double TempRespinTriggerRate { get; set; } = 0.0063;

        public double TempRandomWildRate { get; set; } = 0.0629;

        public double TempWildColumnRate { get; set; } = 0.2;

        public int ForceSearchLimit { get; set; } = 400000;

        /// <summary>
        /// Four grades, the same count as the tiers 1 to 4 that BillionaireMockForce.BigWin
        /// accepts.
        /// </summary>
        public int[] BigWinGrades { get; set; } = { 10, 20, 40, 60 };

        public const int FirstFiller = 3;

        public const int LastFiller = 10;

        /// <summary>
        /// A deal the server declines is answered with nothing.
        /// </summary>
        public const bool TempRefusalSendsNothing = true;
    }
}
