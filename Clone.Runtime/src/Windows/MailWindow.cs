/*
 * Shows the player's mail in three tabs (normal, system, social) and relays row actions to the
 * server. MailWindowData holds the current tab and one cached list per mail tab, and raises
 * OnGetData after each successful fetch or local change. MailWindow subscribes while shown,
 * refills the matching list view on every OnGetData, and clears both caches and the tab on hide,
 * so each opening fetches again. OnShow selects the tab chosen by ShowWindow, falling back to
 * social when none is set, and then requests that tab's list. Title, Time and Awards are static
 * helpers the row items call to format one mail.
 */
namespace Clone.Runtime.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Clone.Core.App.Mail;
    using Clone.Core.App.RedDots;
    using Clone.Runtime;
    using Clone.Runtime.Lobby;
    using Newtonsoft.Json.Linq;
    using TMPro;
    using UnityEngine;

    // MailWindow.lua — the mail window (3487b: HTTP port). The tab toggles (mail/system/social)
    // rebuild the list from the server and re-bind the CloneListView.
    [PortOf("MailWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        private LuaHost mHost;
        private UIToggle mMailToggle, mSystemMailToggle, mSocialToggle;
        private GameObject mDownGroup, mNoMail, mSocialPage;
        private CloneListView mMailOSA, mSystemMailOSA;
        private MailDetail mMailDetail;
        /// <summary>
        /// Keeps InitEvent and RemoveEvent paired: OnShow runs every time the window opens, and
        /// both OnHide and OnDestroy tear down, so without this flag handlers would stack or be
        /// removed twice.
        /// </summary>
        private bool mSubscribed;

        /// <summary>
        /// mHost doubles as the init flag, so the port lookups run once whether Awake or OnShow
        /// comes first.
        /// </summary>
        private void EnsureInit()
        {
            if (this.mHost != null)
            {
                return;
            }

            this.mHost = LuaHost.Of(this);
            this.mMailToggle = this.mHost.Port<UIToggle>("mailToggle");
            this.mSystemMailToggle = this.mHost.Port<UIToggle>("systemMailToggle");
            this.mSocialToggle = this.mHost.Port<UIToggle>("socialToggle");
            this.mDownGroup = this.mHost.Go("downGroup");
            this.mNoMail = this.mHost.Go("noMail");
            this.mSocialPage = this.mHost.Go("socialPage");
            this.mMailOSA = this.mHost.Obj<CloneListView>("mailOSA");
            this.mSystemMailOSA = this.mHost.Obj<CloneListView>("systemMailOSA");
            this.mMailDetail = this.mHost.Port<MailDetail>("mailDetail");
        }

        private void Awake()
        {
            this.EnsureInit();
        }

        private void OnDestroy()
        {
            this.RemoveEvent();
        }

        /// <summary>
        /// Attaches the data event and all three toggle handlers together; RemoveEvent detaches the
        /// same set.
        /// </summary>
        private void InitEvent()
        {
            if (this.mSubscribed)
            {
                return;
            }

            this.mSubscribed = true;
            MailWindowData.OnGetData += this.Refresh;
            this.mMailToggle.OnValueChange += this.OnMailToggleChange;
            this.mSystemMailToggle.OnValueChange += this.OnSystemMailToggleChange;
            this.mSocialToggle.OnValueChange += this.OnSocialToggleChange;
        }

        private void RemoveEvent()
        {
            if (!this.mSubscribed)
            {
                return;
            }

            this.mSubscribed = false;
            MailWindowData.OnGetData -= this.Refresh;
            // Closing the window also resets the tab to -1 and drops both cached lists, so stale
            // mail is never shown on the next open.
            MailWindowData.ClearData();
            // Null checks let teardown finish even when a toggle is already gone, as can happen
            // from OnDestroy.
            if (this.mMailToggle != null) { this.mMailToggle.OnValueChange -= this.OnMailToggleChange; }
            if (this.mSystemMailToggle != null) { this.mSystemMailToggle.OnValueChange -= this.OnSystemMailToggleChange; }
            if (this.mSocialToggle != null) { this.mSocialToggle.OnValueChange -= this.OnSocialToggleChange; }
        }

        /// <summary>
        /// Only the toggle being turned on acts; the off event from the toggle losing selection is
        /// ignored.
        /// </summary>
        private void OnMailToggleChange(bool select)
        {
            if (!select)
            {
                return;
            }

            // SetCurType fetches only when this tab has no cached list; otherwise the cached list
            // stays bound until the next OnGetData.
            MailWindowData.SetCurType(MailWindowData.Normal);
            this.mDownGroup.SetActive(true);
            this.SetUpNoMail();
        }

        private void OnSystemMailToggleChange(bool select)
        {
            if (!select)
            {
                return;
            }

            MailWindowData.SetCurType(MailWindowData.System);
            this.mDownGroup.SetActive(true);
            this.SetUpNoMail();
        }

        private void OnSocialToggleChange(bool select)
        {
            if (!select)
            {
                return;
            }

            MailWindowData.SetCurType(MailWindowData.Social);
            // The social tab has no mail list, so the bottom group and the empty-mail marker are
            // hidden rather than refreshed.
            this.mHost.Port<MailSocialPage>("socialPage")?.InitPage();
            this.mDownGroup.SetActive(false);
            this.mNoMail.SetActive(false);
        }

        private void SetUpNoMail()
        {
            var mailList = MailWindowData.GetMailList();
            // A null list means this tab has not been fetched yet, so the empty marker can show
            // until the fetch lands and RefreshAllInfo resets it.
            this.mNoMail.SetActive(mailList == null || mailList.Count == 0);
        }

        /// <summary>
        /// System mail binds to its own list view; every other tab, including social, maps to the
        /// normal one, which RefreshAllInfo never reaches for social.
        /// </summary>
        private CloneListView GetOSA() => MailWindowData.IsShowSystem ? this.mSystemMailOSA : this.mMailOSA;

        private void Refresh() => this.RefreshAllInfo();

        private void RefreshAllInfo()
        {
            if (MailWindowData.IsSocial)
            {
                return;
            }

            // A missing list is treated as empty, so the view is cleared and the marker shown
            // instead of failing.
            var mailList = MailWindowData.GetMailList() ?? new List<JObject>();
            this.mNoMail.SetActive(false);
            // Each row gets the JObject held in the cache itself, so later edits by ReadMail or
            // GetMailAward change what this row shows after the next refill.
            this.GetOSA().Fill(mailList.Count, (go, i) => go.GetComponent<MailWindowItem>()?.SetItemInfo(mailList[i], this));
            if (mailList.Count == 0)
            {
                this.mNoMail.SetActive(true);
            }
        }

        public void BeforeShow()
        {
        }

        /// <summary>
        /// Clears every toggle before the tab is chosen so the Select call below is a real change
        /// for whichever toggle is picked.
        /// </summary>
        public void OnShow()
        {
            this.EnsureInit();
            // The detail panel from an earlier opening starts closed.
            this.mMailDetail.gameObject.SetActive(false);
            this.mMailToggle.Unselect();
            this.mSystemMailToggle.Unselect();
            this.mSocialToggle.Unselect();
            // Handlers are attached before a toggle is selected, so the tab's handler is in place
            // when it is chosen.
            this.InitEvent();
            if (MailWindowData.IsShowNormal)
            {
                this.mMailToggle.Select();
            }
            else if (MailWindowData.IsShowSystem)
            {
                this.mSystemMailToggle.Select();
            }
            else
            {
                // Also reached when sCurType is -1 (after ClearData and without ShowWindow), which
                // lands on the social tab.
                this.mSocialToggle.Select();
            }

            // With no welfare tabs flagged as social, the social toggle and page are hidden after
            // selection.
            if (MailWindowData.GetSocialData() == null)
            {
                this.mSocialToggle.gameObject.SetActive(false);
                if (this.mSocialPage != null)
                {
                    this.mSocialPage.SetActive(false);
                }
            }

            // Needed even when the tab was preset: SetCurType skips fetching when the type is
            // unchanged, so this call does the first fetch; it does nothing on the social tab.
            MailWindowData.GetMailInfo();
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
            this.RemoveEvent();
        }

        public void ShowMailDetail(JObject info) => this.mMailDetail.OpenDetail(info);

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnClearAll": MailWindowData.DeleteAllMail(); return;
                case "BtnReceiveAll": MailWindowData.GetAllMail(); return;
                case "BtnClose": this.GetComponent<WindowHost>()?.Hide(); return;
            }

            // Any button id not handled above shows the not-yet-available toast.
            Toast.NotInCloneYet(clicked);
        }

        // Static helpers the per-row item scripts use (the .lua file-locals Title/Time/GetAwards).
        public static string Title(JObject mail)
        {
            // The server's sendUserId doubles as the "mail_type_XXX" language key: known senders show
            // their translated title; anything else falls back to mail_type_1000.
            string key = MailSenders.TitleKey((string)mail["sendUserId"]);
            return Lang.Has(key) ? Lang.Tr(key) : Lang.Tr("mail_type_1000");
        }

        public static string Time(JObject mail)
        {
            // The server's logDate shown as "yyyy/MM/dd - HH:mm:ss"; an unparsable value is shown as sent.
            string logDate = (string)mail["logDate"];
            if (string.IsNullOrEmpty(logDate))
            {
                return "";
            }

            if (!DateTime.TryParse(logDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
            {
                return logDate;
            }

            return parsed.ToString("yyyy/MM/dd - HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Pairs the comma-separated awardIds and awardNum by position, e.g. "0,1" and "100,5" give
        /// (0,100) and (1,5).
        /// </summary>
        public static List<(int Kind, long Num)> Awards(JObject mail)
        {
            var awards = new List<(int Kind, long Num)>();
            // A missing field becomes "", which splits to one empty entry that fails parsing, so
            // the result is an empty list.
            string[] ids = ((string)mail["awardIds"] ?? "").Split(',');
            string[] nums = ((string)mail["awardNum"] ?? "").Split(',');
            // Stops at the shorter list, so unmatched trailing ids or numbers are dropped.
            for (int i = 0; i < ids.Length && i < nums.Length; i++)
            {
                // A pair is skipped when either side fails to parse; the other pairs are kept.
                if (int.TryParse(ids[i], out int kind) && long.TryParse(nums[i], out long num))
                {
                    awards.Add((kind, num));
                }
            }

            return awards;
        }
    }

    // MailWindowData.lua — cur tab, server round-trips and per-tab caches (3353d: HTTP port).
    public static class MailWindowData
    {
        /// <summary>
        /// Tab types, also sent to the server as msgType.
        /// </summary>
        public const int Normal = 1;
        public const int System = 2;
        public const int Social = 3;
        /// <summary>
        /// awardStatus values as stored in each mail's "mail" object.
        /// </summary>
        public const int NoAward = 0;
        public const int Unclaimed = 1;
        public const int Claimed = 2;

        /// <summary>
        /// Per-tab caches; null means that tab has not been fetched since the last ClearData.
        /// </summary>
        private static List<JObject> sNormal, sSystem;
        /// <summary>
        /// -1 means no tab is chosen; GetMailList then returns null and GetMailInfo does nothing.
        /// </summary>
        private static int sCurType = -1;

        /// <summary>
        /// Raised after a fetch, read or claim changes cached data; MailWindow refills its list on
        /// it.
        /// </summary>
        public static event Action OnGetData;

        public static int CurType => sCurType;
        public static bool IsShowNormal => sCurType == Normal;
        public static bool IsShowSystem => sCurType == System;
        public static bool IsSocial => sCurType == Social;

        // .lua M.showWindow: opens MailWindow with the tab the red dot should light up.
        public static void ShowWindow()
        {
            // The red-dot rules decide which tab opens first; MailWindow.OnShow selects the toggle
            // for it.
            sCurType = MailRedDotRules.FirstTab(LobbyRedDots.Mgr);
            WindowSystem window = WindowSystem.Current;
            if (window != null) { window.Show("MailWindow"); }
        }

        // .lua M.clearData.
        public static void ClearData()
        {
            sCurType = -1;
            sNormal = null;
            sSystem = null;
        }

        /// <summary>
        /// Returns true only when switching to a mail tab caused a fetch; an unchanged type, the
        /// social tab or an already cached list returns false.
        /// </summary>
        public static bool SetCurType(int type)
        {
            if (sCurType == type)
            {
                return false;
            }

            sCurType = type;
            if (type == Social)
            {
                return false;
            }

            if (GetMailList() == null)
            {
                GetMailInfo();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cache for the current tab: the system list, the normal list, or null for
        /// social or no tab.
        /// </summary>
        public static List<JObject> GetMailList()
        {
            if (sCurType == System)
            {
                return sSystem;
            }

            return sCurType == Normal ? sNormal : null;
        }

        public static void GetMailInfo()
        {
            if (sCurType != Normal && sCurType != System)
            {
                return;
            }

            // The requested tab is captured so the reply is stored under the tab that asked for
            // it.
            int tp = sCurType;
            JObject ans = CloneApp.Send("mail/getMailList.do", new Dictionary<string, string>
                { ["msgType"] = tp.ToString(CultureInfo.InvariantCulture) }, true);
            // On failure the cache, red dots and listeners are left untouched.
            if (!HttpResult.Ok(ans))
            {
                return;
            }

            var list = new List<JObject>();
            if (ans["data"] is JArray rows)
            {
                foreach (JToken row in rows)
                {
                    list.Add((JObject)row);
                }
            }

            if (tp == System)
            {
                sSystem = list;
            }
            else
            {
                sNormal = list;
            }

            // Red dots are recomputed from the current tab's list, which is the one just stored.
            CheckRedDot();
            OnGetData?.Invoke();
        }

        /// <summary>
        /// Sends one awardStatus per mail in the current tab to the red-dot rules, which decide
        /// that tab's dot.
        /// </summary>
        private static void CheckRedDot()
        {
            // .lua M.checkRedDot in the ported MailRedDotRules (icons are .asset-declared presentation).
            var list = GetMailList();
            if (list == null)
            {
                return;
            }

            var statuses = new List<int>(list.Count);
            foreach (JObject info in list)
            {
                statuses.Add((int)info["mail"]["awardStatus"]);
            }

            MailRedDotRules.Check(LobbyRedDots.Mgr, sCurType, statuses);
        }

        private static void SyncLiveBalance(JObject ans)
        {
            // Refreshes the live hall only in live mode and only when the reply's return code is
            // 0.
            if (CloneApp.IsLive && ans != null && CloneApp.Ret(ans) == 0)
            {
                CloneApp.RefreshLiveHall();
            }
        }

        public static void ReadMail(JObject info)
        {
            JObject ans = CloneApp.Send("mail/readMail.do", new Dictionary<string, string>
                { ["mailId"] = info["mail"]["id"].ToString() }, true);
            if (!HttpResult.Ok(ans))
            {
                return;
            }

            // Marks the cached mail as read only after the server accepts, then refreshes so the
            // row loses its read button and red dot.
            info["mail"]["readState"] = 1;
            OnGetData?.Invoke();
        }

        public static void GetMailAward(JObject info)
        {
            JObject ans;
            // The request and the live balance sync both run inside the silent scope; the scope
            // ends before the reply is checked.
            using (Clone.Core.App.Props.AwardHold.Scope silent = AccountJQ.Silent())
            {
                ans = CloneApp.Send("mail/gainSingleMailAward.do", new Dictionary<string, string>
                    { ["mailId"] = info["mail"]["id"].ToString() }, true);
                SyncLiveBalance(ans);
            }

            if (!HttpResult.Ok(ans))
            {
                return;
            }

            // The award arrays are read from the mail before it is marked claimed, for the reward
            // popup.
            var awardIdArr = GetAwardWindow.SplitAward((string)info["mail"]["awardIds"]);
            var awardNumArr = GetAwardWindow.SplitAward((string)info["mail"]["awardNum"]);
            info["mail"]["readState"] = 1;
            // Sets Claimed (2) locally so the row and red dots update without fetching the list
            // again.
            info["mail"]["awardStatus"] = 2;
            CheckRedDot();
            OnGetData?.Invoke();

            // The popup gets the split award arrays and the gold total computed by GoldOf.
            GetAwardWindow.ShowAsync(
                win => win.SimpleSetInfo(awardIdArr, awardNumArr),
                GoldOf(awardIdArr, awardNumArr));
        }

        private static long GoldOf(List<string> ids, List<string> nums)
        {
            // .lua: win:getInfo().getGoldNum — the same sum, but derived from the arrays it was given
            // (SimpleSetInfo pads/trims them), so use the equal-length inputs directly.
            long gold = 0L;
            // Sums amounts whose id is "0" (the gold kind), e.g. ids 0,1,0 with nums 100,5,20 give
            // 120; unparsable amounts add nothing.
            for (int i = 0; i < ids.Count && i < nums.Count; i++)
            {
                if (ids[i].Trim() == "0" && long.TryParse(nums[i].Trim(), NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out long value))
                {
                    gold += value;
                }
            }

            return gold;
        }

        /// <summary>
        /// Claims every unclaimed mail of the current tab in one request.
        /// </summary>
        public static void GetAllMail()
        {
            var mailList = GetMailList();
            var mailIds = new List<string>();
            if (mailList != null)
            {
                foreach (JObject info in mailList)
                {
                    if ((int)info["mail"]["awardStatus"] == Unclaimed)
                    {
                        mailIds.Add(info["mail"]["id"].ToString());
                    }
                }
            }

            // With nothing to claim, or no list cached, the player gets an alert and no request is
            // sent.
            if (mailIds.Count == 0)
            {
                WindowApi.ShowAlert(Lang.Tr("当前没有可领取的邮件"));
                return;
            }

            JObject ans;
            using (Clone.Core.App.Props.AwardHold.Scope silent = AccountJQ.Silent())
            {
                // Ids go as a bracketed list, e.g. ids 7 and 9 become "[7,9]", with the current
                // tab as msgType.
                ans = CloneApp.Send("mail/gainAllMailAward.do", new Dictionary<string, string>
                    {
                        ["mailIds"] = "[" + string.Join(",", mailIds) + "]",
                        ["msgType"] = sCurType.ToString(CultureInfo.InvariantCulture),
                    }, true);
                SyncLiveBalance(ans);
            }

            if (!HttpResult.Ok(ans))
            {
                return;
            }

            // A success reply with no data means nothing was claimed on the server, so the list is
            // fetched again to match it.
            if (ans["data"] == null || ans["data"].Type == JTokenType.Null)
            {
                WindowApi.ShowAlert(Lang.Tr("暂无可领取邮件"));
                GetMailInfo();
                return;
            }

            // mailList is non-null here because an empty or missing list returned earlier.
            foreach (JObject info in mailList)
            {
                if ((int)info["mail"]["awardStatus"] == Unclaimed)
                {
                    info["mail"]["awardStatus"] = Claimed;
                    info["mail"]["readState"] = 1;
                }
            }

            CheckRedDot();
            OnGetData?.Invoke();
            var data = ans["data"] as JObject;
            // The reply's data maps award kinds to totals; key "0" is the gold total shown by the
            // popup, or 0 when absent.
            long totalGold = (long?)data?["0"] ?? 0L;

            GetAwardWindow.ShowAsync(win => win.SetKVInfo(data), totalGold);
        }

        public static void DeleteAllMail()
        {
            JObject ans = CloneApp.Send("mail/deleteAllReceiveMail.do", new Dictionary<string, string>
                { ["msgType"] = sCurType.ToString(CultureInfo.InvariantCulture) }, true);
            if (!HttpResult.Ok(ans))
            {
                return;
            }

            // The list is fetched again after deleting, and that fetch raises OnGetData to refill
            // the view.
            GetMailInfo();
        }

        // The hall's welfareTabData entries flagged windowType=2; null when none.
        public static List<JObject> GetSocialData()
        {
            JToken data = CloneApp.Session?.Hall?["welfareTabData"];
            if (data == null)
            {
                return null;
            }

            var result = new List<JObject>();
            if (data["tabInfoList"] is JArray tabs)
            {
                foreach (JToken tab in tabs)
                {
                    if ((int?)tab["windowType"] == 2)
                    {
                        result.Add((JObject)tab);
                    }
                }
            }

            // An empty match returns null, so callers have one "no social tab" case to test.
            return result.Count > 0 ? result : null;
        }
    }
}
