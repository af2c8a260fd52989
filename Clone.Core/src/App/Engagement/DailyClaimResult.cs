/*
 * Builds the query for a claim of one reward kind, and reads the server's claim answer into a flat
 * result. Parse uses DailyRewardsState's lenient readers, so a missing key becomes "", 0, false or
 * null instead of an error. Only an answer that is not a JSON object throws FormatException. The
 * derived flags, and the split into paid item ids, are all computed from those parsed fields.
 */
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     The kind of reward one claim asks for.
    /// </summary>
    public static class DailyClaimKind
    {
        public const string Day = "day";
        public const string Chest = "chest";
        public const string Task = "task";
        public const string PointChest = "pointchest";

        /// <summary>
        ///     The parameters the claim runs with: the kind, and the id for anything but the day.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> Query(string kind, int id)
        {
            // The day kind carries only "kind". Any other string, known or not, also gets an
            // invariant "id". For example, Query("task", 12) gives kind=task and id=12, while
            // Query("day", 5) drops the 5.
            var q = new System.Collections.Generic.Dictionary<string, string> { { "kind", kind } };
            if (kind != Day)
                q["id"] = id.ToString(CultureInfo.InvariantCulture);
            return q;
        }
    }

    /// <summary>
    ///     What one claim of a daily reward paid.
    /// </summary>
    public sealed class DailyClaimResult
    {
        public string Kind = "";
        public string Status = "";
        public long AwardRaw;
        /// <summary>
        /// The part of the award the cap cut off. WasCapped reads only whether this is above zero.
        /// </summary>
        public long CappedRaw;
        public int Diamonds;
        public string Surprise = "";
        public string OrderId = "";
        public int Season;
        public int Day;
        public bool Repeat;
        public string Badge = "";
        public bool GraceApplied;
        public bool Recovered;
        /// <summary>
        /// Null when "droppedTo" is absent or JSON null, so AfterClaim adds its drop note only when
        /// the server sent one.
        /// </summary>
        public int? DroppedTo;

        public bool AlreadyClaimed
        {
            get { return Status == "already_claimed"; }
        }

        public bool HasSurprise
        {
            // Only these three exact values count as a surprise. An empty or unrecognised value
            // means none.
            get { return Surprise == "x2" || Surprise == "x3" || Surprise == "diamonds"; }
        }

        public bool WasCapped
        {
            get { return CappedRaw > 0; }
        }

        public bool ShowsAward
        {
            // An already_claimed answer never shows an award, even if it carries nonzero amounts.
            get { return !AlreadyClaimed && (AwardRaw > 0 || Diamonds > 0); }
        }

        /// <summary>
        ///     The ids a claim's currency and diamonds are paid in, with their amounts.
        /// </summary>
        public void AwardItems(out long[] propIds, out long[] propNums)
        {
            // Fills two parallel arrays: id 0 for currency, then id 1 for diamonds. Each amount
            // that is not above zero is skipped. For example, AwardRaw 500 with Diamonds 0 gives
            // ids [0] and nums [500], and a zero-amount claim gives two empty arrays.
            var ids = new List<long>();
            var nums = new List<long>();
            if (AwardRaw > 0)
            {
                ids.Add(0);
                nums.Add(AwardRaw);
            }

            if (Diamonds > 0)
            {
                ids.Add(1);
                nums.Add(Diamonds);
            }

            propIds = ids.ToArray();
            propNums = nums.ToArray();
        }

        public static DailyClaimResult Parse(string dataJson)
        {
            // Throws FormatException when dataJson is not JSON or not an object. Every other shape
            // problem falls back to defaults.
            JsonObject o = DailyRewardsState.Root(dataJson);
            return new DailyClaimResult
            {
                Kind = DailyRewardsState.Js(o, "kind"),
                Status = DailyRewardsState.Js(o, "status"),
                AwardRaw = DailyRewardsState.Jl(o, "awardRaw"),
                CappedRaw = DailyRewardsState.Jl(o, "cappedRaw"),
                Diamonds = DailyRewardsState.Ji(o, "diamonds"),
                Surprise = DailyRewardsState.Js(o, "surprise"),
                OrderId = DailyRewardsState.Js(o, "orderId"),
                Season = DailyRewardsState.Ji(o, "season"),
                Day = DailyRewardsState.Ji(o, "day"),
                Repeat = DailyRewardsState.Jb(o, "repeat"),
                Badge = DailyRewardsState.Js(o, "badge"),
                GraceApplied = DailyRewardsState.Jb(o, "graceApplied"),
                Recovered = DailyRewardsState.Jb(o, "recovered"),
                DroppedTo = DailyRewardsState.JiN(o, "droppedTo")
            };
        }
    }
}
