using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// One page of the social (activity) carousel — Lua's per-page object:
    /// <c>{windowType, activityInfo, index}</c>.
    /// </summary>
    public sealed class MailSocialInfo
    {
        public int windowType;
        public JObject activityInfo;
        public int index;
    }

    /// <summary>
    /// Port of <c>Game/Manager/MailData/MailSocialData.lua</c>: the social tab's page list.
    /// One row per tab entry of the activity window type; a tab whose activity id the detail list
    /// lacks gets an empty JObject. Reads the hall cache's welfareTabData live.
    /// </summary>
    public static class MailSocialData
    {
        /// <summary>Port of <c>MailWindowTabType.FbActivity</c>.</summary>
        public const int FbActivity = 2;

        /// <summary>
        /// Re-read from the hall cache on every call, so callers see current data and null with no
        /// session or tab data.
        /// </summary>
        public static List<MailSocialInfo> GetData()
            => HandelData(CloneApp.Session?.Hall?["welfareTabData"] as JObject);

        /// <summary>Testable seam: the pure pre-processing over an explicit welfareTabData.</summary>
        public static List<MailSocialInfo> HandelData(JObject data)
        {
            // Null means no tab data at all, distinct from an empty list when tabs exist but none
            // match.
            if (data == null) return null;

            var result = new List<MailSocialInfo>();
            var activityById = new Dictionary<long, JObject>();
            if (data["activityInfoList"] is JArray detailList)
            {
                foreach (var token in detailList)
                {
                    var item = token as JObject;
                    // A later entry with the same id overwrites an earlier one.
                    if (item != null && item["id"] != null) activityById[(long)item["id"]] = item;
                }
            }

            if (data["tabInfoList"] is JArray tabList)
            {
                foreach (var token in tabList)
                {
                    int windowType = (int?)token["windowType"] ?? 0;
                    if (windowType != FbActivity) continue;

                    long subWindowId = (long?)token["subWindowId"] ?? 0;
                    // A tab whose activity is missing still gets a page, so page count follows
                    // tabs, not activities.
                    if (!activityById.TryGetValue(subWindowId, out var activity))
                        activity = new JObject();
                    result.Add(new MailSocialInfo
                    {
                        windowType   = windowType,
                        activityInfo = activity,
                        index        = result.Count + 1,
                    });
                }
            }
            return result;
        }
    }
}
