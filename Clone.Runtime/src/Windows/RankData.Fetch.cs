using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>RankData.lua's request half: one page of rank/getScoreRank.do.</summary>
    public sealed partial class RankData
    {
        /// <summary>
        /// Asks for <paramref name="page"/> (PageCount rows) of this tab's rank and appends its rows.
        /// A failed request leaves the page to be asked again. A page computed at another time than
        /// the pages already held (a changed timeFlag) drops the whole list.
        /// </summary>
        void Fetch(int page)
        {
            JObject ans = CloneApp.Send("rank/getScoreRank.do", new Dictionary<string, string>
            {
                ["rankType"] = rankType.ToString(CultureInfo.InvariantCulture),
                ["page"] = page.ToString(CultureInfo.InvariantCulture),
                ["count"] = PageCount.ToString(CultureInfo.InvariantCulture),
            }, true);
            if (!HttpResult.Ok(ans) || !(ans["data"] is JObject d))
            {
                mReq.SetInvalidPage(page);
                return;
            }
            string timeFlag = (string)d["timeFlag"] ?? "";
            // The board was recomputed between two pages: the rows held no longer line up.
            if (mTimeFlag != "" && mTimeFlag != timeFlag)
            {
                Clear();
                return;
            }
            mTimeFlag = timeFlag;
            total = (int?)d["total"] ?? 0;
            myRank = (int?)d["myRank"] ?? 0;
            myJQ = (long?)d["extData"]?["myScore"] ?? 0L;
            mReq.OnPageRes(page, total);
            if (d["list"] is JArray list)
            {
                foreach (JToken row in list)
                {
                    if (row is JObject o) data.Add(o);
                }
            }
            // The leader's value scales every progress bar.
            rank1JQ = data.Count > 0 ? (long?)data[0]["JQNum"] ?? 0L : 0L;
            onGetData?.Invoke();
        }
    }
}
