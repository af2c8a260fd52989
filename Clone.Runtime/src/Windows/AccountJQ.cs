using Clone;
using Clone.Core.App.Props;
using Clone.Core.App.Wallet;
using Clone.Runtime.Olympus;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The client JQ store -- a process-lifetime statics class.
    /// Bumps are held for the live game copy's displayed JQ until the
    /// collect refreshes it.
    /// </summary>
    public static class AccountJQ
    {
        public const string ChatGiftReasonPrefix = "chat: friend gifts claimed";

        /// <summary>
        /// The hold every game's jq balance holds behind.
        /// </summary>
        static AwardHold NewHold()
        {
            var h = new AwardHold();
            h.HoldReason(ChatGiftReasonPrefix);
            return h;
        }

        private static readonly AwardHold sHold = NewHold();

        /// <summary>Statics survive a play session in-process; reset them
        /// at startup.</summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sHold.Reset();
            sHold.HoldReason(ChatGiftReasonPrefix);
        }

        /// <summary>始终屏蔽: bumps land on the true balance silently until
        /// the scope ends.</summary>
        public static AwardHold.Scope Silent() => sHold.Silent();
        public static bool IsSilent => sHold.IsSilent;

        /// <summary>
        /// Veto a jq change behind the hold: the listener is retained and
        /// called with the new balance once the gate releases;
        /// false means the change passed straight through.
        /// </summary>
        public static bool Defer(WalletChange change, System.Action<long> refresh) =>
            sHold.Defer(change, refresh);

        /// <summary>
        /// Listeners deferred for the next gate release.
        /// </summary>
        public static int DeferredCount => sHold.DeferredCount;

        /// <summary>Holds a bump for the live game copy's jq until the
        /// collect.</summary>
        public static void AddJQ(long n)
        {
            ZeusGame game = ZeusGame.Current;
            if (game == null || n == 0)
            {
                return;
            }
            sHold.AddJQ(game, n);
            CloneApp.Note("044 AccountJQ: +" + n + " held for the game copy until the collect"
                + " (pending " + sHold.PendingFor(game) + ")");
        }

        /// <summary>The held remainder.</summary>
        public static long PendingGameJQ => sHold.PendingFor(ZeusGame.Current);

        /// <summary>
        /// The account collect's bump: the real balance applied to the displayed
        /// JQ, then the deferred listeners whose targets are still alive run.
        /// </summary>
        public static void InvokeRefreshJQEvent()
        {
            ZeusGame game = ZeusGame.Current;
            long bumped = CloneApp.WalletView != null ? CloneApp.WalletView.Gold : 0;
            long settled = sHold.Refresh(game, bumped,
                cb => !(cb.Target is UnityEngine.Object o) || o);
            game?.AddJQ(settled, false);
            CloneApp.Note("044 AccountJQ: refresh, game copy " + (game != null ? game.JQ.ToString() : "none")
                + ", " + sHold.LastDeferredRan + " deferred listener(s) with " + bumped);
        }
    }
}
