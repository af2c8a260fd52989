using Clone.Core.App.Engagement;
using Clone.Core.Net.Olympus;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    // The daily-rewards talk, apart from the window: one Ensure wired off the
    // session, the badge off its shared state, and the one Busy gate every
    // Claim passes through.
    public static class DailyRewardsData
    {
        public const string DataPath = "daily/getData.do";
        public const string ClaimPath = "daily/claim.do";

        private static SessionInfo sSession;
        private static bool sSubscribed;
        private static bool sBusy;

        // One Claim at a time; cleared when the claim returns.
        public static bool Busy { get { return sBusy; } }

        public static DailyRewardsModel Model { get { return DailyRewardsModel.Shared; } }

        // Idempotent: resets the model when the session changes and subscribes
        // to the task progress pushes once.
        public static void Ensure()
        {
            SessionInfo session = CloneApp.Session;
            // Compares by reference, so a new session object resets the model even when its
            // contents match the old one.
            if (!ReferenceEquals(session, sSession))
            {
                sSession = session;
                Model.Reset();
            }
            // The handler is subscribed only once per process, and is never removed.
            if (!sSubscribed)
            {
                sSubscribed = true;
                GameSocketPushes.Shared.DailyTaskProgressed += OnTaskPush;
            }
        }

        private static void OnTaskPush(int taskId, long progress)
        {
            // Pushes are given category 3 in the model.
            Model.OnTaskUpdate(3, taskId, progress);
        }

        public static bool RedDot
        {
            get
            {
                Ensure();
                if (Model.State != null) return Model.State.HasClaimable;
                // Before the board is first pulled, the badge falls back to the hall's red dot
                // flag; a missing key reads as false.
                return ((bool?)CloneApp.Session?.Hall?["redDotData"]?["daily_rewards"]).GetValueOrDefault();
            }
        }

        // Pulls the board. True when the feature is on, false otherwise so
        // the window can shut rather than open onto nothing.
        public static bool Pull()
        {
            Ensure();
            JObject r = CloneApp.Send(DataPath, null, true);
            // A missing reply, a nonzero return code or a missing data object all count as the
            // feature being off.
            if (r == null || CloneApp.Ret(r) != 0) return false;
            var payload = r["data"] as JObject;
            if (payload == null) return false;
            DailyRewardsState state;
            try
            {
                state = DailyRewardsState.Parse(payload.ToString(Newtonsoft.Json.Formatting.None));
            }
            catch (System.FormatException ex)
            {
                CloneApp.Note(DataPath + ": " + ex.Message);
                return false;
            }
            Model.Set(state);
            return state.Enabled;
        }

        // Takes one rung. refusal carries the line the window shows when the
        // server turns the claim down.
        public static bool Claim(string kind, int id,
            out DailyClaimResult result, out string refusal)
        {
            Ensure();
            result = null;
            refusal = null;
            // A second claim while one is still running returns false with no refusal text.
            if (sBusy) return false;
            sBusy = true;
            // The finally block clears Busy even when ClaimNow throws.
            try { return ClaimNow(kind, id, out result, out refusal); }
            finally { sBusy = false; }
        }

        private static bool ClaimNow(string kind, int id,
            out DailyClaimResult result, out string refusal)
        {
            result = null;
            refusal = null;
            JObject r;
            using (var hold = AccountJQ.Silent())
            {
                r = CloneApp.Send(ClaimPath, DailyClaimKind.Query(kind, id), true);
                // The balance is refreshed only on success, while account updates are still held
                // silent.
                if (r != null && CloneApp.Ret(r) == 0) SyncBalance();
            }
            if (r == null)
            {
                // This is the refusal shown when there was no reply at all.
                refusal = "تعذر الاتصال بالخادم";
                return false;
            }
            if (CloneApp.Ret(r) != 0)
            {
                JToken msg = r["msg"];
                // A missing or non-string msg is passed along as an empty string.
                refusal = DailyRefusal.Text(msg != null && msg.Type == JTokenType.String ? (string)r["msg"] : "");
                // The board under the refusal is stale either way round.
                Pull();
                return false;
            }
            try
            {
                result = DailyClaimResult.Parse(
                    ((JObject)r["data"]).ToString(Newtonsoft.Json.Formatting.None));
            }
            catch (System.Exception ex) when (ex is System.FormatException
                || ex is System.InvalidCastException || ex is System.NullReferenceException)
            {
                // A success reply with data that is missing or malformed is shown to the player as
                // a generic refusal; no Pull follows in this case.
                refusal = DailyRefusal.Text("");
                return false;
            }
            // The board is refreshed before the order is handed on, so the window already shows
            // the claimed rung.
            Pull();
            SyncOrder(result);
            return true;
        }

        // Hands the claim's order to the game server and alerts the player
        // when the server does not confirm it.
        private static void SyncOrder(DailyClaimResult result)
        {
            DailyClaimSync.Begin(result, Clone.Runtime.Olympus.ZeusGame.Current?.OrderSync, ok =>
            {
                // Only a failed confirmation is reported; success needs nothing further.
                if (ok) return;
                CloneApp.Note("daily/claim.do: the game server did not confirm order "
                    + result.OrderId + " (ServerSyncFail)");
                WindowApi.ShowAlert(DailyClaimSync.SyncFailAlertText(Lang.Tr("网络连接失败，请检查网络后重试")), null, null, null, 0f);
            });
        }

        public static void SyncBalance()
        {
            // Only a live hall is refreshed.
            if (CloneApp.IsLive) CloneApp.RefreshLiveHall(false);
        }
    }
}
