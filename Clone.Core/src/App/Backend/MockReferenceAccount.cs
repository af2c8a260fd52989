/*
 * Fixed balances and progress values for one reference account, in the same units as the live
 * fields they mirror.
 */
namespace Clone.Core.App.Backend
{
    public static class MockReferenceAccount
    {
        public const long WinnerScore = 1586000000L;
        public const long Diamond = 50L;
        public const long Gold = 984030L;
        public const long PlayVipExp = 1655000L;
        /// <summary>
        /// Exactly 1000 below PlayVipExp (1655000 − 1654000).
        /// </summary>
        public const long PlayVipYesterdayPlay = 1654000L;
    }
}
