/*
 * Caches redeem state pulled from the backend and read from the login session tree, and
 * republishes changes through static events. EnsureLoaded ties the cache to one backend instance:
 * a different instance triggers Reset, then PullAllData runs the config, records, inventory and
 * notice pulls in that order, each storing its decoded results in private static fields. The cache
 * getters only read those fields, so they answer defaults until a pull has succeeded. The adders
 * for data, records and notices subscribe and immediately replay the current cache, while the
 * other adders only subscribe; ResetStatics clears state and all subscribers at startup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;
using Clone.Core.App.Redeem;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Redeem (phone top-up / gold exchange) domain state and endpoints. Policy lives in
    /// <see cref="RedeemRules"/>; this class gathers the state and raw inputs and hands them over.
    /// The read endpoints <c>getExchangeConfig.do</c>, <c>getExchangeList.do</c> and
    /// <c>getExchangeInventory.do</c> answer the <c>{code:0,data:{..}}</c> envelope.
    /// <c>RedeemPhoneCard</c> does not send a request.
    /// </summary>
    public static class DataCenterRedeem
    {
        #region bus
        /// <summary>
        /// Raised by PullPhoneRedeemConfig only when the decoded item list differs from the cached
        /// one, so a refresh with equal items stays silent.
        /// </summary>
        public static event Action<List<DataRedeem>> OnRedeemDataChange;
        /// <summary>
        /// Carries a page list and its page number; the list is the cached instance for that page,
        /// which later pulls of the same page clear and refill in place.
        /// </summary>
        public static event Action<List<DataRedeemRecord>, int> OnRedeemRecordsChange;
        public static event Action<List<DataRedeemNotice>> OnRedeemNoticeChange;
        /// <summary>
        /// Raised only through AnnounceFinish.
        /// </summary>
        public static event Action<long, int> OnRedeemFinish;
        /// <summary>
        /// Raised only when an inventory pull reports an open period; a closed period raises
        /// nothing.
        /// </summary>
        public static event Action OnPeriodInventoryChange;
        /// <summary>
        /// Raised only by SetPhoneCardNum, after it has written into the mock backend.
        /// </summary>
        public static event Action<long> OnPhoneCardChange;
        #endregion

        #region state / reset
        /// <summary>
        /// Backend instance the cache was filled from, compared by reference in EnsureLoaded.
        /// </summary>
        private static object sBackend;
        /// <summary>
        /// Set before the pulls run, so it stays true even when the phone-redeem switch is off or a
        /// pull fails; only Reset clears it.
        /// </summary>
        private static bool sLoaded;

        private static List<DataRedeem> sRedeemData = new List<DataRedeem>();
        private static List<int> sOperators = new List<int>();
        /// <summary>
        /// Record pages keyed by 1-based page number; this dictionary is cleared by Reset rather
        /// than replaced, unlike the other collections.
        /// </summary>
        private static readonly Dictionary<int, List<DataRedeemRecord>> sRecords = new Dictionary<int, List<DataRedeemRecord>>();
        /// <summary>
        /// Shared fallback that GetRedeemRecords returns for pages not yet cached.
        /// </summary>
        private static readonly List<DataRedeemRecord> sEmptyRecords = new List<DataRedeemRecord>();
        private static List<DataRedeemNotice> sNotices = new List<DataRedeemNotice>();
        private static string sCurrency = "";
        private static long sHistoryOrderCount;
        private static double sTouristBet = 1;
        /// <summary>
        /// Minimum-control values keyed by item id, filled from the config's minControl object.
        /// </summary>
        private static Dictionary<long, long> sMinControl = new Dictionary<long, long>();
        private static double sOpenWindowTime;
        /// <summary>
        /// Null until a records pull reports a total of at least 1; GetRedeemPageCount answers 0
        /// while it is null.
        /// </summary>
        private static int? sRecordTotal;
        private static bool sOpenPeriod;
        /// <summary>
        /// These two maps and sTimeLeft are keyed by control id and replaced together by
        /// SetPeriodData.
        /// </summary>
        private static Dictionary<long, long> sMaxInventory = new Dictionary<long, long>();
        private static Dictionary<long, long> sInventory = new Dictionary<long, long>();
        private static double sTimeLeft;

        /// <summary>
        /// Unity runs this at subsystem registration, before the first scene loads, so statics and
        /// event subscribers from an earlier play session do not carry over when domain reload is
        /// skipped.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            // Reset clears data only; the events are nulled here because Reset also runs from
            // EnsureLoaded, where live subscribers must survive a backend switch.
            Reset();
            OnRedeemDataChange = null;
            OnRedeemRecordsChange = null;
            OnRedeemNoticeChange = null;
            OnRedeemFinish = null;
            OnPeriodInventoryChange = null;
            OnPhoneCardChange = null;
        }

        /// <summary>
        /// Restores every field to its declared initial value; clearing sBackend and sLoaded makes
        /// the next EnsureLoaded pull again.
        /// </summary>
        private static void Reset()
        {
            sBackend = null;
            sLoaded = false;
            sRedeemData = new List<DataRedeem>();
            sOperators = new List<int>();
            sRecords.Clear();
            sNotices = new List<DataRedeemNotice>();
            sCurrency = "";
            sHistoryOrderCount = 0;
            sTouristBet = 1;
            sMinControl = new Dictionary<long, long>();
            sOpenWindowTime = 0;
            sRecordTotal = null;
            sOpenPeriod = false;
            sMaxInventory = new Dictionary<long, long>();
            sInventory = new Dictionary<long, long>();
            sTimeLeft = 0;
        }
        #endregion

        #region constants
        /// <summary>
        /// Sent as the count argument of the list request and used as the divisor in
        /// GetRedeemPageCount.
        /// </summary>
        public const int RecordsPerPage = 10;
        public const int RetWeekExchangeUserLimit = -2022;
        public const int RetCaptchaError = -1035;
        #endregion

        #region settings / login inputs
        /// <summary>
        /// Gates PullAllData: when false no redeem pull is made and the caches keep their defaults.
        /// </summary>
        public static bool IsShowPhoneRedeem => UserProfileData.IsShowPhoneRedeem;

        // ── raw login/hall inputs, decoded straight off the tree ─────────
        // The values are nested under controlData / gameLogin.extraData / accountInfo,
        // and they are absent until a login has happened.
        private static JToken ControlData => CloneApp.Session?.Hall?["controlData"];

        /// <summary>
        /// Returns null when the session, hall, controlData or exchange_time is missing or is JSON
        /// null; any other token comes back in its string form.
        /// </summary>
        public static string GetRedeemPeriod()
        {
            JToken period = ControlData?["exchange_time"];
            return period != null && period.Type != JTokenType.Null ? period.ToString() : null;
        }

        /// <summary>
        /// True only for a real JSON boolean true; a string "true" or a number yields false.
        /// </summary>
        public static bool GetOpenExchangeGuidePartner()
        {
            JToken v = ControlData?["open_exchange_guide_partner"];
            return v != null && v.Type == JTokenType.Boolean && (bool)v;
        }

        public static string GetLastExchangePhone()
        {
            // Returns an empty string rather than null when the value is absent or not a JSON
            // string.
            JToken v = CloneApp.Session?.GameLogin?["extraData"]?["lastExchangePhone"];
            return v != null && v.Type == JTokenType.String ? (string)v : "";
        }

        public static BindInfo GetBindInfo()
        {
            JToken acct = CloneApp.Session?.GameLogin?["accountInfo"];
            BindInfo info = new BindInfo();
            // bindMobile is taken only when it is a JSON string, otherwise null; bindValue is
            // converted to long when present, otherwise 0; the last two arguments are always null.
            info.SetInfo(
                acct?["bindMobile"]?.Type == JTokenType.String ? (string)acct["bindMobile"] : null,
                acct?["bindValue"] != null ? acct["bindValue"].Value<long>() : 0,
                null,
                null);
            return info;
        }
        #endregion

        #region phone-card quota
        /// <summary>
        /// Uses the mock backend's count when a mock redeem backend exists; otherwise falls back to
        /// BagWindowData.
        /// </summary>
        public static long PhoneCardNum => CloneApp.MockBackend?.Redeem != null
            ? CloneApp.MockBackend.Redeem.PhoneCardNum
            : BagWindowData.GetPhoneCardNum();

        public static void SetPhoneCardNum(long n)
        {
            // Without a mock redeem backend the value is dropped and no event fires, so
            // subscribers never hear a number that PhoneCardNum would not return.
            if (CloneApp.MockBackend?.Redeem == null)
            {
                return; // nothing to write into offline
            }
            CloneApp.MockBackend.Redeem.PhoneCardNum = n;
            OnPhoneCardChange?.Invoke(n);
        }
        #endregion

        #region pull-all orchestration
        /// <summary>
        /// Lazy, session-cached load off the backend. One reset per backend instance, so
        /// a new backend instance re-pulls.
        /// </summary>
        public static void EnsureLoaded()
        {
            if (CloneApp.Backend == null)
            {
                return; // no backend: nothing to load
            }
            // Reset runs before the sLoaded test so that a different backend instance clears
            // sLoaded and forces a fresh pull; with the same instance a second call returns at the
            // next check.
            if (sBackend != CloneApp.Backend)
            {
                Reset();
            }
            if (sLoaded)
            {
                return;
            }
            sBackend = CloneApp.Backend;
            // Marked loaded before pulling, so a pull that fails or is skipped is not retried
            // until Reset runs or the backend instance changes.
            sLoaded = true;
            PullAllData();
        }

        /// <summary>
        /// Runs the redeem-specific pulls. Noop unless the phone-redeem switch is on.
        /// </summary>
        public static void PullAllData()
        {
            if (!IsShowPhoneRedeem)
            {
                return;
            }
            // The order of these pulls fixes the order in which their events reach subscribers.
            PullPhoneRedeemConfig();
            PullRedeemRecords();
            PullExchangeInventory();
            PullRedeemNotices();
        }

        /// <summary>
        /// POST <c>exchange/getExchangeConfig.do</c> and decode
        /// data{currency, orderArray, guestExchangeBet, historyOrderCount, minControl, phoneCard, JQ}.
        /// </summary>
        public static void PullPhoneRedeemConfig()
        {
            JObject res = CloneApp.Send(MockRedeemPaths.Config);
            // Any nonzero ret logs a warning and keeps the whole previous config cache.
            if (CloneApp.Ret(res) != 0)
            {
                Debug.LogWarning("[Clone redeem] getExchangeConfig failed");
                return;
            }
            JObject data = res["data"] as JObject;
            if (data == null)
            {
                return;
            }

            sCurrency = data["currency"] != null && data["currency"].Type == JTokenType.String
                ? (string)data["currency"]
                : "";
            sHistoryOrderCount = data["historyOrderCount"] != null
                ? data["historyOrderCount"].Value<long>()
                : 0;

            // Replaced, not merged, so item ids dropped from the server config disappear; a key
            // that is not an integer makes long.Parse throw, leaving the rest of the config
            // undecoded.
            sMinControl = new Dictionary<long, long>();
            if (data["minControl"] is JObject minCtl)
            {
                foreach (JProperty p in minCtl.Properties())
                {
                    sMinControl[long.Parse(p.Name, CultureInfo.InvariantCulture)] = p.Value.Value<long>();
                }
            }

            // Operator codes are kept in server order; HasXJType tests them with RedeemRules.IsXJ.
            sOperators = new List<int>();
            if (data["orderArray"] is JArray orders)
            {
                foreach (JToken o in orders)
                {
                    sOperators.Add(o.Value<int>());
                }
            }

            // Built as a local list so the cache is swapped only after the comparison below.
            List<DataRedeem> cards = new List<DataRedeem>();
            if (data["phoneCard"] is JArray phoneCards)
            {
                foreach (JToken c in phoneCards)
                {
                    cards.Add(new DataRedeem(c as JObject));
                }
            }

            // A missing guestExchangeBet restores the reset default of 1, not 0.
            sTouristBet = data["guestExchangeBet"] != null
                ? data["guestExchangeBet"].Value<double>()
                : 1;

            // JQ entries are appended after the phone cards, so one list and one event cover both
            // kinds.
            if (data["JQ"] is JArray jqs)
            {
                foreach (JToken j in jqs)
                {
                    cards.Add(new DataRedeem(j as JObject));
                }
            }

            // For example, a refresh returning the same two items in reversed order counts as
            // equal, keeps the old list and raises no event.
            if (!IsListEqual(sRedeemData, cards))
            {
                sRedeemData = cards;
                OnRedeemDataChange?.Invoke(sRedeemData);
            }
        }

        /// <summary>
        /// Order is ignored: counts must match and every item of second needs a SameItem match
        /// somewhere in first.
        /// </summary>
        private static bool IsListEqual(List<DataRedeem> first, List<DataRedeem> second)
        {
            if (first.Count != second.Count)
            {
                return false;
            }
            foreach (DataRedeem s in second)
            {
                if (!first.Exists(f => f.SameItem(s)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// POST <c>exchange/getExchangeList.do</c> (page, count) with a page size of 10.
        /// data{total, list:[…]}.
        /// </summary>
        public static void PullRedeemRecords(int pageIndex = 1)
        {
            // Pages below 1 are clamped, so 0 or -3 request page 1.
            int page = pageIndex < 1 ? 1 : pageIndex;
            Dictionary<string, string> ext = new Dictionary<string, string>
            {
                ["page"] = page.ToString(CultureInfo.InvariantCulture),
                ["count"] = RecordsPerPage.ToString(CultureInfo.InvariantCulture)
            };
            JObject res = CloneApp.Send(MockRedeemPaths.List, ext);
            if (CloneApp.Ret(res) != 0)
            {
                return;
            }
            long total = res["data"]?["total"] != null ? res["data"]["total"].Value<long>() : 0;
            // A total below 1 returns before touching the cache, so earlier pages and sRecordTotal
            // keep their values.
            if (total < 1)
            {
                return;
            }
            // Page count derives from this total by rounding up: 25 gives (25+9)/10 = 3 pages, 10
            // gives 19/10 = 1.
            sRecordTotal = (int)total;

            // Each page's list object is created once and reused, so a list handed out earlier is
            // refilled in place.
            if (!sRecords.TryGetValue(page, out List<DataRedeemRecord> pageList))
            {
                pageList = new List<DataRedeemRecord>();
                sRecords[page] = pageList;
            }
            pageList.Clear();
            // A missing list leaves the page empty, but the event still fires with it.
            if (res["data"]["list"] is JArray arr)
            {
                foreach (JToken t in arr)
                {
                    pageList.Add(new DataRedeemRecord(t as JObject));
                }
            }
            OnRedeemRecordsChange?.Invoke(pageList, page);
        }

        /// <summary>
        /// Page count over the cached total.
        /// </summary>
        public static int GetRedeemPageCount()
            => sRecordTotal.HasValue ? (sRecordTotal.Value + RecordsPerPage - 1) / RecordsPerPage : 0;

        /// <summary>
        /// Pages not yet pulled return the shared empty list rather than null.
        /// </summary>
        public static List<DataRedeemRecord> GetRedeemRecords(int pageIndex = 1)
            => sRecords.TryGetValue(pageIndex, out List<DataRedeemRecord> list) ? list : sEmptyRecords;

        /// <summary>
        /// POST <c>exchange/getExchangeInventory.do</c> — period stock per control. data{
        /// openPeriod, maxInventoryMap{controlId→max}, inventoryMap{controlId→current}, timeLeft}.
        /// Refresh only when a period is open.
        /// </summary>
        public static void PullExchangeInventory()
        {
            JObject res = CloneApp.Send(MockRedeemPaths.Inventory);
            if (CloneApp.Ret(res) != 0)
            {
                return;
            }
            JObject data = res["data"] as JObject;
            if (data == null)
            {
                return;
            }
            // Only a JSON boolean true opens the period; anything else counts as closed.
            sOpenPeriod = data["openPeriod"] != null && data["openPeriod"].Type == JTokenType.Boolean
                && (bool)data["openPeriod"];

            // With the period closed, the maps and time left from the last open period stay
            // cached, while GetOpenPeriodLimit reports false and HasInventory passes false.
            if (!sOpenPeriod)
            {
                return;
            }
            SetPeriodData(data);
            OnPeriodInventoryChange?.Invoke();
        }

        /// <summary>
        /// Both maps and the time left are replaced wholesale, so a control id missing from the new
        /// payload makes GetCurInventory and GetMaxInventory answer null for it.
        /// </summary>
        private static void SetPeriodData(JObject data)
        {
            sMaxInventory = new Dictionary<long, long>();
            sInventory = new Dictionary<long, long>();
            sTimeLeft = 0;

            if (data["maxInventoryMap"] is JObject maxMap)
            {
                foreach (JProperty p in maxMap.Properties())
                {
                    // Object keys are control ids written as decimal strings, for example "12"
                    // becomes 12.
                    sMaxInventory[long.Parse(p.Name, CultureInfo.InvariantCulture)] = p.Value.Value<long>();
                }
            }
            if (data["inventoryMap"] is JObject invMap)
            {
                foreach (JProperty p in invMap.Properties())
                {
                    sInventory[long.Parse(p.Name, CultureInfo.InvariantCulture)] = p.Value.Value<long>();
                }
            }
            sTimeLeft = data["timeLeft"] != null ? data["timeLeft"].Value<double>() : 0;
        }
        #endregion

        #region exchange-limit popup
        /// <summary>
        /// Plain alert, empty callback.
        /// </summary>
        public static void ShowExchangeVipAlart()
        {
            WindowApi.ShowAlert(Lang.Tr("已经达到本周兑换最大次数了，请下周再来"), () => { });
        }
        #endregion

        public static void ClearLastExchangePhone()
        {
            // Writes into the session tree itself, so a later GetLastExchangePhone returns the
            // empty string; without an extraData object nothing happens.
            if (CloneApp.Session?.GameLogin?["extraData"] is JObject extra)
            {
                extra["lastExchangePhone"] = "";
            }
        }

        public static void RedeemPhoneCard(DataRedeem data, double? phoneNum, string token, string mail)
        {
            // The item id is written only when data is not null; a null item is logged as "?".
            CloneApp.Note("redeem request not sent (D4): item " + (data != null ? data.GetItemId().ToString(CultureInfo.InvariantCulture) : "?"));
            Toast.NotInCloneYet("redeem request (D4, real phone credit)");
            // Rises on every call, including each RedeemCoin call.
            RedeemRequests++;
        }

        public static void RedeemCoin(DataRedeem data)
        {
            // A coin redeem is the phone-card path with no phone number, token or mail.
            RedeemPhoneCard(data, null, null, null);
        }

        // ── Clone query surface ──
        public static int RedeemRequests { get; private set; }
        public static List<DataRedeem> GetRedeemData() => sRedeemData;
        public static List<int> GetOperatorList() => sOperators;
        public static List<DataRedeemNotice> GetRedeemNotice() => sNotices;
        public static double GetTouristRedeemBet() => sTouristBet;
        public static long GetHistoryOrderCount() => sHistoryOrderCount;
        public static string GetCurrencySymbol() => sCurrency;
        public static bool GetOpenPeriodLimit() => sOpenPeriod;
        public static double GetOpenWindowTime() => sOpenWindowTime;
        public static void SetOpenWindowTime(double time) => sOpenWindowTime = time;
        /// <summary>
        /// Items missing from minControl report 0.
        /// </summary>
        public static long GetItemMinControl(long itemId) => sMinControl.TryGetValue(itemId, out long n) ? n : 0;

        // ── rule queries — delegate to Core ──
        public static bool IsOnlyGold() => !sRedeemData.Exists(d => d.GetPropId() != 0);
        /// <summary>
        /// False on an empty operator list.
        /// </summary>
        public static bool HasXJType() => sOperators.Exists(RedeemRules.IsXJ);
        /// <summary>
        /// An id missing from the current-stock map passes null rather than 0, together with the
        /// open-period flag.
        /// </summary>
        public static bool HasInventory(long controlId) =>
            RedeemRules.HasInventory(sOpenPeriod, sInventory.TryGetValue(controlId, out long cur) ? cur : (long?)null);
        public static long? GetCurInventory(long controlId) =>
            sInventory.TryGetValue(controlId, out long v) ? v : (long?)null;
        public static long? GetMaxInventory(long controlId) =>
            sMaxInventory.TryGetValue(controlId, out long v) ? v : (long?)null;
        /// <summary>
        /// Checks only the current-stock map, not the maximum map.
        /// </summary>
        public static bool ContainsControlId(long controlId) => sInventory.ContainsKey(controlId);
        public static double GetNextTimeSeconds() => sTimeLeft;

        /// <summary>Broadcasts a redeem result.</summary>
        public static void AnnounceFinish(long itemId, int code)
        {
            OnRedeemFinish?.Invoke(itemId, code);
        }

        /// <summary>
        /// Subscribes and replays the cached list at once, so a late subscriber still gets current
        /// data, an empty list if nothing has been pulled.
        /// </summary>
        public static void AddOnRedeemDataChange(Action<List<DataRedeem>> fn)
        {
            OnRedeemDataChange += fn;
            fn(sRedeemData);
        }

        public static void RemoveOnRedeemDataChange(Action<List<DataRedeem>> fn)
        {
            OnRedeemDataChange -= fn;
        }

        public static void AddOnRedeemRecordsChange(Action<List<DataRedeemRecord>, int> fn)
        {
            OnRedeemRecordsChange += fn;
            // The replay always uses page 1, which is the shared empty list until page 1 has been
            // pulled.
            fn(GetRedeemRecords(), 1);
        }

        public static void RemoveOnRedeemRecordsChange(Action<List<DataRedeemRecord>, int> fn)
        {
            OnRedeemRecordsChange -= fn;
        }

        public static void AddOnRedeemNoticeChange(Action<List<DataRedeemNotice>> fn)
        {
            OnRedeemNoticeChange += fn;
            fn(GetRedeemNotice());
        }

        public static void RemoveOnRedeemNoticeChange(Action<List<DataRedeemNotice>> fn)
        {
            OnRedeemNoticeChange -= fn;
        }

        /// <summary>Pulls the notices over /gameNotice/getHallNoticeList.do.</summary>
        public static void PullRedeemNotices()
        {
            JObject res = CloneApp.Send("gameNotice/getHallNoticeList.do");
            if (CloneApp.Ret(res) != 0)
            {
                return;
            }
            // The same data token feeds both the notice parser and the marquee lines; the event
            // fires on every successful pull, changed or not.
            sNotices = DataRedeemNotice.ParseHallNotices(res["data"]);
            Clone.Runtime.Lobby.OperatorMarqueeLines.Apply(res["data"]);
            OnRedeemNoticeChange?.Invoke(sNotices);
        }

        public static void AddOnRedeemFinish(Action<long, int> fn)
        {
            // Unlike the data, records and notice adders, this one replays nothing.
            OnRedeemFinish += fn;
        }

        public static void RemoveOnRedeemFinish(Action<long, int> fn)
        {
            OnRedeemFinish -= fn;
        }

        public static void AddOnPeriodInventoryChange(Action fn)
        {
            OnPeriodInventoryChange += fn;
        }

        public static void RemoveOnPeriodInventoryChange(Action fn)
        {
            OnPeriodInventoryChange -= fn;
        }

        public static void AddOnPhoneCardChange(Action<long> fn)
        {
            OnPhoneCardChange += fn;
        }

        public static void RemoveOnPhoneCardChange(Action<long> fn)
        {
            OnPhoneCardChange -= fn;
        }

        /// <summary>
        /// Relative request paths passed to CloneApp.Send by the config, list and inventory pulls.
        /// </summary>
        private static class MockRedeemPaths
        {
            public const string Config = "exchange/getExchangeConfig.do";
            public const string List = "exchange/getExchangeList.do";
            public const string Inventory = "exchange/getExchangeInventory.do";
        }
    }
}
