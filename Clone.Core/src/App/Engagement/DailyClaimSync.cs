using System;
using Clone.Core.Net.Olympus;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     The order-sync that follows a money claim.
    /// </summary>
    public static class DailyClaimSync
    {
        public static string SyncFailAlertText(string tips)
        {
            return tips + " -- nil";
        }

        /// <summary>
        ///     True when this claim moved money and carries an order that has to be reported to the money log.
        /// </summary>
        public static bool Needed(DailyClaimResult r)
        {
            // An already-claimed reply or a repeat moved no money again, so it is never reported a
            // second time.
            return r != null && !r.AlreadyClaimed && !r.Repeat && !string.IsNullOrEmpty(r.OrderId);
        }

        /// <summary>
        ///     Reports the claim to the site's money log, once, and only when there is something to report.
        /// </summary>
        public static void Begin(DailyClaimResult r, GameOrderSync sync, Action<bool> done)
        {
            // done is required because every path ends by calling it.
            if (done == null)
                throw new ArgumentNullException("done");

            // Nothing to report counts as success, so the caller's flow goes on as if the sync had
            // run.
            if (sync == null || !Needed(r))
            {
                done(true);
                return;
            }

            sync.Sync(r.OrderId, done);
        }
    }
}
