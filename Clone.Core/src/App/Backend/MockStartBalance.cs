/*
 * Starting balances for mock accounts. Each Shown value is the real value times LiveGoldScale:
 * 1,000,000 × 5 = 5,000,000 and 1,000,000,000 × 5 = 5,000,000,000.
 */
namespace Clone.Core.App.Backend
{
    public static class MockStartBalance
    {
        public const long LiveGoldScale = 5L;
        public const long TempStartGoldShown = 5000000L;
        public const long TempStartGold = 1000000L;
        public const long TempPlayStartGoldShown = 5000000000L;
        public const long TempPlayStartGold = 1000000000L;
        /// <summary>
        /// Equals MockReferenceAccount.Diamond.
        /// </summary>
        public const long StartDiamond = 50L;
    }
}
