namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The play VIP levels the mock backend knows: level n is reached at TempLevelPlay[n - 1] play exp.
    /// </summary>
    public static class MockPlayVipTable
    {
        public static readonly long[] TempLevelPlay =
        {
            10_000L, 50_000L, 200_000L, 500_000L, 1_000_000L,
            2_000_000L, 5_000_000L, 10_000_000L, 50_000_000L, 100_000_000L,
        };

        /// <summary>0 below the first threshold; MockReferenceAccount.PlayVipExp (1655000) is level 5.</summary>
        public static int LevelOf(long playVipExp)
        {
            int level = 0;
            for (int i = 0; i < TempLevelPlay.Length; i++)
                if (playVipExp >= TempLevelPlay[i]) level = i + 1;
            return level;
        }
    }
}
