namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     Decides the level and the ring of gambling experience in game levels.
    /// </summary>
    public static class PlayVipExpRules
    {
        /// <summary>
        ///     How a change of level moves the ring.
        /// </summary>
        public static PlayVipRingMove Move(int lastLevel, int curLevel)
        {
            if (lastLevel == curLevel)
                return PlayVipRingMove.Fill;

            // The equal case is handled above, so here lastLevel above curLevel means a drop.
            return lastLevel >= curLevel ? PlayVipRingMove.LevelDown : PlayVipRingMove.LevelUp;
        }

        /// <summary>
        ///     The level the experience earns: the count of thresholds the experience has reached.
        /// </summary>
        public static int CalLevel(long exp, long[] plays)
        {
            // Thresholds must be ascending; the first one not reached ends the count, so later
            // ones are never looked at.
            int level = 0;
            for (int i = 0; i < plays.Length; i++)
            {
                if (exp < plays[i])
                    break;

                level = i + 1;
            }

            return level;
        }

        /// <summary>
        ///     The fraction of the ring the experience fills at the level it has reached.
        /// </summary>
        public static double FillAmount(int level, long exp, long[] plays)
        {
            // At or past the last threshold the ring is full.
            if (level >= plays.Length)
                return 1;

            // Level 0 fills from 0; at level 1 with thresholds [100, 300] and 200 experience, the
            // fill is (200-100)/200 = 0.5.
            long floor = level >= 1 ? plays[level - 1] : 0;
            long span = plays[level] - floor;
            // Equal or falling thresholds give a full ring rather than a division by zero.
            if (span <= 0)
                return 1;

            double value = (double)(exp - floor) / span;
            return value < 0 ? 0 : (value > 1 ? 1 : value);
        }
    }
}
