/*
 * Shows a player ranking list with seven tab types. On show it picks the visible tabs from session
 * flags, chooses an opening tab and toggles it so the selection callback runs. Choosing a tab
 * either shows one of three separate pages, or clears the list and requests rows. Live rows come
 * from a background task that calls two backend endpoints and merges user info into each row;
 * offline rows come from SlotWinRankMock. ShowEntries sizes the list and shows the player's own
 * row, then a coroutine one frame later fills the list with rows after the first and puts the
 * first row into the top item. Each stage checks the shared mCurRankType, so a reply for a tab
 * that is no longer selected is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.App.Clock;
using Clone.Core.Slot;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// UISlotWinRankWindow.lua (win rankings). Live from `rank/getGameRankList.do`, with
    /// `user/getUserInfos.do` in one call for the icons. Mock: generated guest rows.
    /// </summary>
    [PortOf("UISlotWinRankWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISlotWinRankWindow : MonoBehaviour, IWindowEvents
    {
        // UISlotWinRankToggleType (instance-level in Lua).
        public const int DayLucky = 1, WeekLucky = 2, DayWin = 3, WeekWin = 4,
                         GoldRank = 5, GoldGive = 6, CZ = 7;

        // ---------------- prefab refs (resolved in EnsureInit) -----------------
        private LuaHost mHost;
        /// <summary>
        /// List view that holds rows 2 onward of the current tab; ClearOsa empties it.
        /// </summary>
        private CloneListView mOsa;
        private List<UISlotWinRankToggleItem> mToggles = new List<UISlotWinRankToggleItem>();
        private GameObject mGoldPage, mGivePage, mCzPage, mGameRankObj;
        private UISlotWinRankPlayerItem mItemNo1, mItemMe;
        /// <summary>
        /// Rect templates: ShowEntries copies the size and local position of one of them onto the
        /// list rect, depending on the tab type.
        /// </summary>
        private RectTransform mNormalSize, mExcludeMeSize;

        // ---------------- state ------------------------------------------------
        private int mCurRankType = 0;                        // 1..7
        /// <summary>
        /// Set before the lookups, so Awake, OnShow and OnToggleSelected can all call EnsureInit
        /// and only the first call resolves references.
        /// </summary>
        private bool mInit = false;
        /// <summary>
        /// Requested opening tab; OnShow reads it and then sets it back to null.
        /// </summary>
        private int? mOpenTabType;
        private int mOpenReason = 0;                          // 0 not set, 1 awarded after a round, 2 tapped the rank row
        /// <summary>
        /// Time.time of the last fill, reset to 0 on disable and hide; IsOSASetTime compares
        /// against it exactly.
        /// </summary>
        private float mOSASetTime = 0;
        private const bool KeepItemsPoolOnEmptyList = false;
        /// <summary>
        /// Grows through BindRows and drops back to 0 only through ClearOsa, so BindRows can tell
        /// newly visible rows from ones created earlier.
        /// </summary>
        private int mOsaHolders;                             // prefabs holders already created (OSA's prefab pool)

        /// <summary>
        /// The counter is reset together with the list, so the next BindRows treats every visible
        /// row as newly created.
        /// </summary>
        private void ClearOsa()
        {
            mOsa.Clear();
            mOsaHolders = 0;
        }
        /// <summary>
        /// Counters written by BindRows on each fill and readable from outside; LastFillFrame stays
        /// -1 until the first fill.
        /// </summary>
        public int LastCreatedRows { get; private set; }
        public int Fills { get; private set; }
        public int LastFillFrame { get; private set; } = -1;
        /// <summary>
        /// Pending FillNextFrame; it is stopped on disable and when ShowEntries starts a new one,
        /// so only the newest fill is applied.
        /// </summary>
        private Coroutine mFill;

        /// <summary>
        /// Pending LoadLive; a new request stops the previous one.
        /// </summary>
        private Coroutine mLoad;

        // ====================================================================
        //                          UGUI seam (Windows.cs)
        // ====================================================================
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            mHost = LuaHost.Of(this);
            mOsa = mHost.Obj<CloneListView>("osa");
            mGoldPage = mHost.Go("goldPage");
            mGivePage = mHost.Go("givePage");
            mCzPage = mHost.Go("czPage");
            mGameRankObj = mHost.Go("gameRankObj");
            mItemNo1 = mHost.Port<UISlotWinRankPlayerItem>("itemNo1");
            mItemMe = mHost.Port<UISlotWinRankPlayerItem>("itemMe");
            mNormalSize = mHost.Obj<RectTransform>("rtNormalOSASize");
            mExcludeMeSize = mHost.Obj<RectTransform>("rtExcludeMeOSASize");
            // Cleared before re-adding so repeated init does not duplicate toggles; null array
            // slots are skipped.
            mToggles.Clear();
            foreach (GameObject t in mHost.GoArray("toggles"))
                if (t != null) mToggles.Add(t.GetComponent<UISlotWinRankToggleItem>());
        }

        private void Awake() { EnsureInit(); }

        /// <summary>
        /// Returns the first toggle with that rank type, or null when none matches.
        /// </summary>
        private UISlotWinRankToggleItem ToggleOf(int rankType) =>
            mToggles.Find(t => t != null && t.rankType == rankType);

        // Lua behaviour's OnDisable: reset the frame marker, stop the fill.
        private void OnDisable()
        {
            // Resetting the current type to 0 makes pending replies fail their guards and lets the
            // next selection of any tab go through.
            mOSASetTime = 0;
            mCurRankType = 0;
            if (mFill != null) { StopCoroutine(mFill); mFill = null; }
        }

        // ---- public API called by the window table (Lua names kept) ---------
        public void SetOpenRankType(int type) { mOpenTabType = type; }
        public void SetOpenReason(int reason) { mOpenReason = reason; }
        public int GetOpenReason() { return mOpenReason; }
        /// <summary>
        /// Exact float equality, so this is true only for the same Time.time value the last fill
        /// recorded, in practice within that frame.
        /// </summary>
        public bool IsOSASetTime(float time) { return mOSASetTime == time; }
        public int GetCurRankType() { return mCurRankType; }

        // ---- IWindowEvents (UIWindow lifecycle)
        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            var s = CloneApp.Session;
            // Any missing step in the login JSON path or a missing session yields false.
            bool show = s?.GameLogin?["gameControlParams"]?["commonPrivilege"]?.Value<bool>() ?? false;
            bool showGR = s != null && s.OpenGameJQRank && !s.OpenPrivateDomain;

            // Gold tab only under jq, give and top-up tabs additionally under commonPrivilege.
            foreach (var t in mToggles)
                t.gameObject.SetActive(t.rankType == DayLucky);
            // All tabs except DayLucky were just hidden; these lines re-show the optional ones.
            // Example: showGR true and show false leaves only DayLucky and GoldRank visible.
            ToggleOf(GoldRank)?.gameObject.SetActive(showGR);
            ToggleOf(GoldGive)?.gameObject.SetActive(show && showGR);
            ToggleOf(CZ)?.gameObject.SetActive(show && showGR);

            // A requested tab is dropped if it has no toggle or its toggle is not active in the
            // hierarchy.
            if (mOpenTabType != null)
            {
                var tog = ToggleOf(mOpenTabType.Value);
                if (tog == null || !tog.gameObject.activeInHierarchy)
                    mOpenTabType = null;
            }
            // Fallback order is GoldRank, then CZ, checked by activeSelf, then DayLucky. So with
            // showGR true and no valid request, GoldRank opens.
            if (mOpenTabType == null)
                foreach (var t in new[] { ToggleOf(GoldRank), ToggleOf(CZ) })
                    if (t != null && t.gameObject.activeSelf)
                    {
                        mOpenTabType = t.rankType;
                        break;
                    }
            if (mOpenTabType == null) mOpenTabType = DayLucky;

            // Without this reset, OnToggleSelected would return early when the same tab is chosen
            // again on a later show.
            mCurRankType = 0;
            var togItem = ToggleOf(mOpenTabType.Value);
            // Cleared so the next show recomputes the tab unless SetOpenRankType is called again.
            mOpenTabType = null;
            togItem.toggle.isOn = false;                     // Lua sets isOn = false ... then true:
            togItem.toggle.isOn = true;                      // so the group Selected fires even from false
            // When the open reason is 1 and DayLucky ended up current, the rows are requested once
            // more; in live mode this restarts the pending load.
            if (mOpenReason == 1 && mCurRankType == DayLucky) OnGetRankDetails(DayLucky);
        }

        public void BeforeHide() { }
        public void OnHide()
        {
            // Hiding empties the list and resets the fill time and open reason, so the next show
            // starts fresh.
            ClearOsa();
            mOSASetTime = 0;
            mOpenReason = 0;
        }

        // UISlotWinRankToggleItem.onToggleSelected → the window (Lua OnToggleSelected).
        public void OnToggleSelected(int rankType)
        {
            EnsureInit();
            // Reselecting the current tab does nothing.
            if (mCurRankType == rankType) return;
            mCurRankType = rankType;
            // All four containers are hidden first, so exactly one is shown below.
            mGivePage.SetActive(false);
            mCzPage.SetActive(false);
            mGoldPage.SetActive(false);
            mGameRankObj.SetActive(false);
            // These three tabs use their own pages and load no rows here.
            if (rankType == GoldRank || rankType == GoldGive || rankType == CZ)
            {
                (rankType == GoldRank ? mGoldPage : rankType == GoldGive ? mGivePage : mCzPage).SetActive(true);
                return;
            }
            mGameRankObj.SetActive(true);
            // Clears the list and hides the top and me items so the previous tab's rows do not
            // stay visible while loading.
            ClearOsa();
            mItemMe.gameObject.SetActive(false);
            mItemNo1.gameObject.SetActive(false);
            OnGetRankDetails(rankType);
        }

        private void OnGetRankDetails(int rankType)
        {
            // Drops requests for a tab that is no longer current.
            if (rankType != mCurRankType) return;            // Lua reply guard
            if (CloneApp.IsLive)
            {
                // Stopping the coroutine leaves the pool task running, but its result is dropped
                // because nothing polls it anymore.
                if (mLoad != null) StopCoroutine(mLoad);
                mLoad = StartCoroutine(LoadLive(rankType));
            }
            else ShowEntries(rankType, SlotWinRankMock.Entries(rankType));
        }

        // Live: getGameRankList → getUserInfos (icons), off the main thread.
        private IEnumerator LoadLive(int rankType)
        {
            // Assigned on the pool thread and read only after the task completes.
            List<JObject> entries = null;                        // repaint-ready rows in one shape, Lua `v.detail.*`
            // The blocking Send calls run on a pool thread. The coroutine only polls
            // the task, so the main thread keeps rendering.
            Task t = Task.Run(() => { entries = FetchLive(rankType); });
            while (!t.IsCompleted) yield return null;
            mLoad = null;
            // A failed fetch is logged and treated as an empty list, so ShowEntries still shows
            // the player's own row.
            if (t.IsFaulted)
            {
                UnityEngine.Debug.LogWarning("[Clone windows] 140: the rank list failed: " + t.Exception?.GetBaseException().Message);
                entries = new List<JObject>();
            }
            // The tab may have changed while the task ran.
            if (rankType != mCurRankType) yield break;           // Lua reply guard
            ShowEntries(rankType, entries ?? new List<JObject>());
        }

        /// <summary>
        /// Runs on a pool thread. It returns an empty list when the rank reply is null or has no
        /// members. If the user-info request fails, rows keep the default fields.
        /// </summary>
        private static List<JObject> FetchLive(int rankType)
        {
            SessionInfo s = CloneApp.Session;
            var list = new List<JObject>();
            JObject j = CloneApp.Send("rank/getGameRankList.do",
                SlotWinRankData.ListQuery(rankType, "zeus", CloneLiveEntry.OlympusRoomType(s), 2101), auth: true);
            if (j == null) return list;
            // An empty list is returned as is; ShowEntries then shows the me-row.
            List<SlotWinRankMember> members = SlotWinRankData.ParseList(
                ServerReply.Parse(j.ToString(Formatting.None)),
                rankType, ServerTime.FloorSeconds(CloneApp.Clock), s?.TimeZone ?? 0);
            if (members == null || members.Count == 0) return list;
            // Keyed by userId; if the reply repeats an id, the later object wins.
            Dictionary<long, JObject> users = new Dictionary<long, JObject>();
            JObject u = CloneApp.Send("user/getUserInfos.do",
                new Dictionary<string, string> { ["otherUserIds"] = SlotWinRankData.UserIdsBody(members.ConvertAll(m => m.UserId)) }, auth: true);
            // Users are merged only when the reply code is 0 and data is an array.
            if (u != null && CloneApp.Ret(u) == 0 && u["data"] is JArray d)
                foreach (JToken x in d)
                    if (x is JObject o && o["userId"] != null) users[o["userId"].Value<long>()] = o;
            foreach (SlotWinRankMember m in members)
            {
                // A member without user info gets null here, so the defaults below apply.
                if (!users.TryGetValue(m.UserId, out JObject user)) user = null;
                list.Add(new JObject
                {
                    ["detail"] = new JObject
                    {
                        ["userName"] = (string)user?["userName"] ?? "",                       // Lua `.userName`
                        ["iconUrl"] = (string)user?["iconUrl"] ?? "0",                        // Lua `.iconUrl or "0"`
                        ["headFrameId"] = (int?)user?["headFrameId"] ?? 0,                    // Lua `.headFrameId or 0`
                        ["vipLevel"] = (int?)user?["vipLevel"] ?? 0,                          // Lua `.vipLevel or 0`
                        ["userId"] = m.UserId,
                        ["sexType"] = (int?)user?["sexType"] ?? 1                             // Lua `.sexType or 1`
                    },
                    ["score"] = m.Score,
                    ["showTime"] = m.ShowTime ?? "",                                          // Lua `.showTime or ""`
                    ["record"] = m.Record
                });
            }
            return list;
        }

        // Lua Fill branch (slot hall, queue depth 0): clear limit 100, fill rows[2].., then
        // NEXT FRAME (WaitForFrames(1)) apply rows[1] into itemNo1, swap OSA rect per toggle type,
        // record itemMe. Mock data is synchronous, the next-frame fill is a coroutine.
        private void ShowEntries(int rankType, List<JObject> entries)
        {
            // Checked again because mock data arrives synchronously and live data arrives late.
            if (rankType != mCurRankType) return;            // Lua reply guard, re-checked late
            // With no rows, the player's own entry goes into the top item at rank 1, and also into
            // the me row except on the two lucky tabs.
            if (entries.Count == 0)
            {
                JObject me0 = SlotWinRankMock.MyEntry();
                if (rankType != DayLucky && rankType != WeekLucky)
                {
                    mItemMe.SetView(me0, 1, isMe: true, rankType, 100);
                    mItemMe.gameObject.SetActive(true);
                }
                mItemNo1.SetView(me0, 1, isMe: false, rankType, 100);
                mItemNo1.gameObject.SetActive(true);
                return;
            }
            // The lucky tabs have no me row and use the normal list size; the other tabs use the
            // smaller exclude-me size. The rect is copied only when its template exists.
            bool normalType = rankType == DayLucky || rankType == WeekLucky;
            RectTransform osaRT = (RectTransform)mOsa.transform;
            RectTransform sizeRT = normalType ? mNormalSize : mExcludeMeSize;
            if (sizeRT != null) { osaRT.sizeDelta = sizeRT.sizeDelta; osaRT.localPosition = sizeRT.localPosition; }
            int limit = 100;                                 // limitCountPerPage
            if (!normalType)
            {
                // 1-based position of the player in the rows, or 0 if absent.
                int myRank = MyRankIn(entries);
                mItemMe.SetView(SlotWinRankMock.MyEntry(), myRank, isMe: true, rankType, limit);
                mItemMe.gameObject.SetActive(true);
            }
            // Replaces any fill still waiting from an earlier reply.
            if (mFill != null) StopCoroutine(mFill);
            mFill = StartCoroutine(FillNextFrame(rankType, entries, limit));
        }

        /// <summary>
        /// Example: the player at index 2 gives rank 3; without a session the id is 0.
        /// </summary>
        private static int MyRankIn(List<JObject> entries)
        {
            long me = CloneApp.Session?.UserId ?? 0L;
            for (int i = 0; i < entries.Count; i++)
                if (entries[i]["detail"]?["userId"]?.Value<long>() == me) return i + 1;
            return 0;
        }

        // Lua: WaitForFrames(1) then Fill(rows[2..]); its OnFill applies rows[1] to itemNo1.
        private IEnumerator FillNextFrame(int rankType, List<JObject> entries, int limit)
        {
            // Waits exactly one frame before touching the list.
            yield return null;
            mFill = null;
            if (rankType != mCurRankType) yield break;       // Lua re-checks before both applies
            // ShowEntries guarantees at least one row. Example: 12 rows give 11 list rows and the
            // first goes to itemNo1; a single row gives an empty list.
            List<JObject> rest = entries.GetRange(1, entries.Count - 1);
            // Recorded before BindRows, so its IsOSASetTime(Time.time) check is true within this
            // same call.
            mOSASetTime = Time.time;                         // Fill path: operated time recorded
            mOsa.Fill(rest.Count, null);
            BindRows(rest, rankType, limit);
            mItemNo1.SetView(entries[0], 1, isMe: false, rankType, limit);
            mItemNo1.gameObject.SetActive(true);
        }

        // OSA UpdateFromModel: the rows above the viewport bottom edge count as visible; new
        // visible holders get OnCreateViewsHolder with the operated flag, rows below the viewport
        // get it without, and every holder is bound to its model.
        private void BindRows(List<JObject> rest, int rankType, int limit)
        {
            // Uses the viewport height, or the list's own rect when there is no viewport.
            float viewH = mOsa.viewport != null ? mOsa.viewport.rect.height : ((RectTransform)mOsa.transform).rect.height;
            // Ends as one past the last row whose top lies above the viewport bottom (rows go
            // downward, so y is negative). Example: viewH 600 with rows at y 0, -150, -300, -450,
            // -600 gives 4.
            int visible = 0;
            var items = mOsa.Items;
            for (int i = 0; i < items.Count; i++)
                if (-((RectTransform)items[i].transform).anchoredPosition.y < viewH) visible = i + 1;
            LastFillFrame = Time.frameCount; Fills++;
            // Number of holders created by earlier fills since the last clear.
            int before = mOsaHolders;
            bool operated = IsOSASetTime(Time.time);
            // Example: visible 5 and before 3 give 2 newly created rows.
            LastCreatedRows = Math.Max(0, Math.Min(visible, items.Count) - before);
            // Rows below the viewport get OnCreateViewsHolder without the flag on every fill.
            // Visible rows past the earlier count get it with the flag, and earlier visible rows
            // get none. Every row is then bound to rest at its index.
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i].GetComponent<UISlotWinRankPlayerItem>();
                if (item == null) continue;
                if (i >= visible) item.OnCreateViewsHolder(i, false);
                else if (i >= before) item.OnCreateViewsHolder(i, operated);
                item.UpdateFromModel(rest[i], i, operated, rankType, limit);
            }
            // Takes the larger value, so the count never shrinks until ClearOsa.
            mOsaHolders = Math.Max(mOsaHolders, Math.Min(visible, items.Count));
        }
    }

    /// <summary>Offline getGameRankList mock: fixed guest rows, weekly types at full score, the others at half.</summary>
    public static class SlotWinRankMock
    {
        public const int RankNumLimit = 100;
        /// <summary>
        /// Twelve descending scores, one offline row each.
        /// </summary>
        private static readonly long[] Scores = { 880000000, 640000000, 420000000, 310000000,
            250000000, 190000000, 140000000, 96000000, 64000000, 41000000, 22000000, 9000000 };

        public static List<JObject> Entries(int rankType)
        {
            var list = new List<JObject>();
            DateTime now = DateTime.Now;
            for (int i = 0; i < Scores.Length; i++)
            {
                // Types 2 and 4 keep the full score, and the others are halved. Example: the first
                // row has 880000000 on type 2 and 440000000 on type 1.
                long score = Scores[i] / (rankType == 2 || rankType == 4 ? 1 : 2);
                // Names run guest_210, guest_223, and so on; showTime goes back 2 hours plus 1.7
                // hours per row; record is true only for type 1.
                list.Add(new JObject
                {
                    ["detail"] = new JObject
                    {
                        ["userName"] = "guest_" + (210 + i * 13).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        ["iconUrl"] = (i % 9).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        ["headFrameId"] = 4000,
                        ["vipLevel"] = Math.Max(0, 6 - i / 2),
                        ["userId"] = 610000000L + i,
                        ["sexType"] = i % 2 == 0 ? 1 : 2
                    },
                    ["score"] = score,
                    ["showTime"] = now.AddHours(-(2.0 + i * 1.7)).ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
                    ["record"] = rankType == 1
                });
            }
            return list;
        }

        /// <summary>
        /// Builds the current player's row from the session with a zero score; every field falls
        /// back to a default when there is no session.
        /// </summary>
        public static JObject MyEntry()
        {
            SessionInfo s = CloneApp.Session;
            return new JObject
            {
                ["detail"] = new JObject
                {
                    ["userName"] = s?.NickName ?? "", ["iconUrl"] = "0", ["headFrameId"] = 0,
                    ["vipLevel"] = s?.VipLevel ?? 0, ["userId"] = s?.UserId ?? 0L,
                    ["sexType"] = s?.SexType ?? 1
                },
                ["score"] = 0L,
                ["showTime"] = ServerTime.UtcDayStartText(CloneApp.Clock), // Lua GetDayStartString() → "yyyy/MM/dd HH:mm" in the fixed zone
                ["record"] = false
            };
        }
    }
}
