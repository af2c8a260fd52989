namespace Clone.Core.Net.Olympus
{
    /// <summary>The balance shown after a player info report.</summary>
    public static class ZeusBalanceCopy
    {
        /// <summary>
        /// <para>The first report of a new scene entry shows the balance as it is, any later one
        /// first takes off what the client has not collected yet.</para>
        /// <param name="reportedJq">The balance the server just sent.</param>
        /// <param name="firstOfScene">True only for the first report of a fresh scene entry.</param>
        /// <param name="uncollectedFreeWin">The free-spin win set aside, if it has not been
        /// collected yet; zero or less once it has.</param>
        /// </summary>
        public static long OnPlayerInfo(long reportedJq, bool firstOfScene, long uncollectedFreeWin)
        {
            if (firstOfScene)
                return reportedJq;
            // The deduction is skipped when nothing is pending or when it would go below zero. For
            // example 1000 reported with 300 pending shows 700, while 200 reported with 300
            // pending shows 200.
            if (uncollectedFreeWin <= 0 || reportedJq < uncollectedFreeWin)
                return reportedJq;
            return reportedJq - uncollectedFreeWin;
        }
    }
}
