using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>DragonTigerRankData.lua</c>: the lucky-winner strip under the lobby — the big
    /// wins the server reports through <c>rank/getLuckyWinnerList.do</c>.
    ///
    /// <para>A row carries a <c>winnerInfo</c> object whose <c>gameId</c> names the game it was
    /// won in; rows whose game the backend's entry config does not know are dropped, and game
    /// 2100 is listed under 2101.</para>
    /// </summary>
    public static class DragonTigerRankData
    {
        /// <summary>Lua: <c>DragonTigerRankData.onGet</c>, raised when a pull has come back.</summary>
        public static event System.Action onGet;

        /// <summary>The whole list: <c>[0]</c> is the strip's own row, the rest being the rank rows.</summary>
        public static List<JObject> bigWinnerInfo;

        /// <summary>True once a pull has come back, good or bad.</summary>
        public static bool isInfoBack;

        /// <summary>Which rank row a replay was opened on.</summary>
        public static int rePlayIndex;

        /// <summary>How many pulls this run sent.</summary>
        public static int PullCount { get; private set; }

        /// <summary>
        /// Clears the list and the counters, so a new session does not keep the last account's wins.
        /// </summary>
        public static void Reset()
        {
            bigWinnerInfo = null;
            isInfoBack = false;
            rePlayIndex = 0;
            PullCount = 0;
        }

        /// <summary>
        /// Port of <c>GetFirstData</c>: the strip's own row — the server's first big win, and
        /// only it (the rest are the scrolling list).
        /// </summary>
        public static JObject GetFirstData() =>
            bigWinnerInfo == null || bigWinnerInfo.Count <= 0 ? null : bigWinnerInfo[0];

        /// <summary>Port of <c>GetRankData</c>: the scrolling list (the rows past the strip's own).</summary>
        public static List<JObject> GetRankData() =>
            bigWinnerInfo == null || bigWinnerInfo.Count < 2 ? null : bigWinnerInfo.GetRange(1, bigWinnerInfo.Count - 1);

        /// <summary>Port of <c>SetRePlayIndex</c>: remember which rank row a replay came from.</summary>
        public static void SetRePlayIndex(int index) => rePlayIndex = index;

        /// <summary>
        /// Port of <c>GetRecommendGameId</c>: the game remembered for this account.
        /// </summary>
        public static int GetRecommendGameId()
        {
            // The key is per account ("LuckyWinner" plus the user id). With no session it is
            // "LuckyWinner0", which every logged-out caller shares.
            return UnityEngine.PlayerPrefs.GetInt(
                "LuckyWinner" + (CloneApp.Session == null ? 0L : CloneApp.Session.UserId), 0);
        }

        /// <summary>Remembers a game for this account.</summary>
        public static void SetRecommendGameId(int id)
        {
            UnityEngine.PlayerPrefs.SetInt(
                "LuckyWinner" + (CloneApp.Session == null ? 0L : CloneApp.Session.UserId), id);
        }

        /// <summary>
        /// The <c>winnerInfo.gameId</c> of a list row — 0 when the row has none.
        /// </summary>
        public static int GameId(JObject row)
        {
            // Yields 0 for a null row, a missing winnerInfo or a missing gameId. A gameId that is
            // present but not numeric makes the cast throw instead.
            return (int?)row?["winnerInfo"]?["gameId"] ?? 0;
        }

        /// <summary>True when the backend's entry config knows the game.</summary>
        public static bool GameExists(int gameId)
        {
            return Clone.Core.App.Backend.EntryConfig.Get(gameId) != null;
        }

        /// <summary>
        /// Pulls the wins (Lua <c>PullRankInfo</c>), replacing the list atomically so an overlapping
        /// pull can't half-overwrite it.
        /// </summary>
        public static void PullRankInfo()
        {
            PullCount++;

            var root = CloneApp.Send("rank/getLuckyWinnerList.do", null, true);
            // Set before the ret check, so a failed pull still counts as having come back.
            isInfoBack = true;

            if (CloneApp.Ret(root) != 0)
            {
                Debug.LogWarning("[Clone lucky winner] rank/getLuckyWinnerList.do"
                    + " failed: ret " + CloneApp.Ret(root));
                // On failure the published list stays as it was and onGet is not raised.
                return;
            }

            // No data: tell the listeners and keep the published list.
            var data = root["data"] as JArray;
            if (data == null)
            {
                onGet?.Invoke();
                return;
            }

            // Copy into a fresh list; only a whole list replaces the published one.
            // Game 2100 is listed under 2101.
            var list = new List<JObject>();
            foreach (var row in data)
            {
                // Each row is deep-cloned so the 2100 rewrite never changes the server's JArray.
                var copy = (JObject)row.DeepClone();
                // The remap runs before the existence filter, so a 2100 row survives whenever 2101
                // is known.
                if (GameId(copy) == 2100)
                    copy["winnerInfo"]["gameId"] = 2101;
                list.Add(copy);
            }

            // Drop every row whose game is unknown.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!GameExists(GameId(list[i])))
                    list.RemoveAt(i);
            }

            // A single reference swap publishes the list; readers see either the old list or the
            // new one, never one in the middle of filtering.
            bigWinnerInfo = list;
            onGet?.Invoke();
        }
    }
}
