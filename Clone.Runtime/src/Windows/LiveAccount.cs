/*
 * Connects the live backend and the local wallet view. Current reads gold, safe gold and diamond
 * into an AccountBalances, and Apply pushes balances back through CloneApp.Live, but only in live
 * mode. The other helpers wrap a raw reply as a ServerReply, trigger a hall re-sync, and build
 * URLs with or without the session's userId and userToken pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    public static class LiveAccount
    {
        public static AccountBalances Current()
        {
            IWalletView w = CloneApp.WalletView;
            // With no wallet view, the default AccountBalances is returned instead of throwing.
            return w != null ? new AccountBalances(w.Gold, w.SafeGold, w.Diamond) : default;
        }

        public static void Apply(AccountBalances b)
        {
            if (!CloneApp.IsLive || CloneApp.Live == null)
            {
                return;
            }
            IWalletView w = CloneApp.WalletView;
            var goldScale = w != null ? Math.Max(1, w.GoldScale) : 1L;
            // Each balance is clamped to zero or more and the scale to at least 1. ApplyBalances
            // takes gold, diamond, safe, while the constructor in Current takes gold, safe,
            // diamond.
            CloneApp.Live.ApplyBalances(Math.Max(0L, b.Gold), Math.Max(0L, b.Diamond), Math.Max(0L, b.Safe), goldScale);
        }

        public static ServerReply ReplyOf(JObject ans)
        {
            return ans == null ? null : ServerReply.Parse(ans.ToString(Formatting.None));
        }

        /// <summary>Re-syncs the hall data from the server.</summary>
        public static bool RefreshFromServer()
        {
            // Short-circuits, so RefreshLiveHall is never called outside live mode.
            return CloneApp.IsLive && CloneApp.RefreshLiveHall(false);
        }

        // ---------- owner services ----------

        /// <summary>userId + userToken pair.</summary>
        public static List<KeyValuePair<string, string>> AuthQuery()
        {
            var q = new List<KeyValuePair<string, string>>();
            SessionInfo s = CloneApp.Session;
            if (s != null)
            {
                q.Add(new KeyValuePair<string, string>("userId", s.UserId.ToString(CultureInfo.InvariantCulture)));
                q.Add(new KeyValuePair<string, string>("userToken", s.Token ?? ""));
            }
            return q;
        }

        public static string AuthedUrl(string path)
        {
            return CloneApp.IsLive && CloneApp.Live != null ? CloneApp.Live.BuildUrl(path, AuthQuery()) : null;
        }

        public static string UrlOf(string path, IList<KeyValuePair<string, string>> query)
        {
            return CloneApp.IsLive && CloneApp.Live != null ? CloneApp.Live.BuildUrl(path, query) : null;
        }
    }
}
