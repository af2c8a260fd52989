using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The answer handling every engagement window's claim shares. When a claim succeeded, the
    /// live lobby is re-pulled, because the hall's coin line only refreshes on a fetch.
    /// </summary>
    public static class EngagementClaims
    {
        public static void AfterClaim(JObject answer)
        {
            // A null answer or a nonzero ret does nothing; only a successful claim triggers the
            // refresh.
            if (answer == null || CloneApp.Ret(answer) != 0) return;
            if (CloneApp.IsLive) CloneApp.RefreshLiveHall();
        }
    }
}
