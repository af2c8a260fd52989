namespace Clone.Runtime.Windows
{
    using System;
    using System.Collections.Generic;
    using Clone.Runtime;
    using Newtonsoft.Json.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    // NoticeWindow.lua — the announcement list window.
    [PortOf("NoticeWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class NoticeWindow : MonoBehaviour, IWindowEvents
    {
        private LuaHost mHost;
        private CloneListView mOsa;
        private GameObject mNoNotice;
        private GameObject mImageAll, mImageAllLoad;

        // The image URL the .lua would download (work's LoadData does it via HTTP; no network here,
        // so loading is degraded — the URL is kept for parity and the image is simply left blank).
        public string LastImageUrl { get; private set; }

        private void EnsureInit()
        {
            if (this.mHost != null)
            {
                return;
            }

            this.mHost = LuaHost.Of(this);
            this.mOsa = this.mHost.Obj<CloneListView>("osa");
            this.mNoNotice = this.mHost.Go("noNotice");
            this.mImageAll = this.mHost.Go("imageAll");
            this.mImageAllLoad = this.mHost.Go("imageAllLoad");
        }

        private void Awake()
        {
            this.EnsureInit();
        }

        // .lua M.showNoticeInfo: notices for the current scene → index 0 → binds (or blanks, when empty).
        private void ShowNoticeInfo()
        {
            // A missing pull is shown as an empty list, and the selection resets to the first
            // notice on every show.
            var data = NoticeWindowData.GetNowSceneNoticeInfo() ?? new List<JObject>();
            NoticeWindowData.SetShowNoticeIndex(0);
            this.SetCount(data.Count);
            if (this.mNoNotice != null)
            {
                this.mNoNotice.SetActive(data.Count == 0);
            }
        }

        private void SetCount(int count)
        {
            // .lua: osa:clear + notifyCountChanged(count); the OSA refill rebinds every visible row.
            if (this.mOsa == null)
            {
                return;
            }

            // Fill passes only the index; rows read their data from NoticeWindowData.
            this.mOsa.Fill(count, (go, i) => go.GetComponent<NoticeWindowItem>()?.OnUpdateViewsHolder(i));
        }

        // .lua M.refreshInfo's row-level half: rebinds the rows the list currently holds.
        public void RefreshRows()
        {
            if (this.mOsa == null)
            {
                return;
            }

            var items = this.mOsa.Items;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                {
                    items[i].GetComponent<NoticeWindowItem>()?.OnUpdateViewsHolder(i);
                }
            }
        }

        // .lua M.refreshInfo(data): the showing notice's banner.
        public void RefreshInfo(List<JObject> data)
        {
            this.EnsureInit();
            int index = NoticeWindowData.GetShowNoticeIndex();
            if (this.mImageAll != null)
            {
                this.mImageAll.SetActive(false);
            }

            // An out-of-range index or missing data leaves the banner hidden.
            if (data == null || index < 0 || index >= data.Count)
            {
                return;
            }

            // Only a string imgUrl is used; other JSON types are treated as no image.
            string url = data[index] != null && data[index]["imgUrl"]?.Type == JTokenType.String
                ? (string)data[index]["imgUrl"] : null;
            if (!string.IsNullOrEmpty(url))
            {
                if (this.mImageAll != null)
                {
                    this.mImageAll.SetActive(true);
                }

                this.Load(url);
            }
        }

        private void Load(string url)
        {
            this.LastImageUrl = url;
            Image image = this.mImageAllLoad != null ? this.mImageAllLoad.GetComponent<Image>() : null;
            // The URL is always recorded, but a missing Image or a URL without a dot stops before
            // the image is touched.
            if (image == null || url.IndexOf('.') < 0)
            {
                return;
            }

            // Parity with the .lua's DOWNLOAD_POINT failure leg (NoticeWindow.lua:199/:210 — a failed or
            // non-image download hides the image), reproduced without a network: an image that fails to
            // load shows blank, nothing more.
            image.enabled = false;
            CloneApp.Note("052 notice picture not loaded (no network): " + url);
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            this.EnsureInit();
            // Setting this flag makes GetPopActivityId return 0 from here on; nothing in the shown
            // code clears it.
            NoticeWindowData.SetNoticeWindowShowState(true);
            this.ShowNoticeInfo();
        }

        public void BeforeHide()
        {
            // The list is cleared on hide so the next show refills it from scratch.
            if (this.mOsa != null && this.mOsa.Count > 0)
            {
                // .lua: osa:clear.
                this.mOsa.Clear();
            }
        }

        public void OnHide()
        {
        }
    }

    // NoticeWindowData.lua — tri-state-free: the cached activity list and the current index.
    public static class NoticeWindowData
    {
        private static List<JObject> sJsonData;
        private static int sShowNoticeIndex;
        private static bool sIsNoticeDataReady, sIsNoticeWindowShowed;

        // The work's messages.dispatchEvent(Signal.NOTICE_DATA_UPDATE_END) — subscribers redo their
        // cache/red-dot refresh when a fresh pull lands (NoticeWindow.lua NoticeData:addEventListener).
        public static event Action InfoChanged;

        /// <summary>A new play session starts with no notices pulled and no notice window shown.</summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sJsonData = null;
            sShowNoticeIndex = 0;
            sIsNoticeDataReady = false;
            sIsNoticeWindowShowed = false;
            InfoChanged = null;
        }

        public static bool IsNoticeDataReady() => sIsNoticeDataReady;

        public static int GetShowNoticeIndex() => sShowNoticeIndex;

        public static bool IsNoticeWindowShowed() => sIsNoticeWindowShowed;

        public static void SetNoticeWindowShowState(bool state) => sIsNoticeWindowShowed = state;

        public static void SetShowNoticeIndex(int index) => sShowNoticeIndex = index;

        // The union of every pulled notice's data list (the .lua returns the whole jsonData array);
        // null until a pull has returned.
        public static List<JObject> GetNowSceneNoticeInfo() => sJsonData;

        // .lua M.pullNoticeInfo: any failure (offline, bad envelope) still flips the ready flag, so
        // the startup wait can never wedge.
        public static void PullNoticeInfo(Action cb)
        {
            // The ready flag drops during the request and is raised again on every path, failure
            // included.
            sIsNoticeDataReady = false;
            JObject ans = CloneApp.Send("gameNotice/getNoticeList.do", null, false);
            // On failure the previous cached list stays and neither InfoChanged nor cb runs.
            if (ans == null || CloneApp.Ret(ans) != 0)
            {
                sIsNoticeDataReady = true;
                return;
            }

            var list = new List<JObject>();
            if (ans["data"] is JArray rows)
            {
                foreach (JToken row in rows)
                {
                    // Non-object rows are skipped rather than cast.
                    if (row is JObject info)
                    {
                        list.Add(info);
                    }
                }
            }

            sJsonData = list;
            sIsNoticeDataReady = true;
            InfoChanged?.Invoke();
            cb?.Invoke();
        }

        // .lua M.checkNoticePop: NoticePopRule decides from the popControl mode, the saved key and
        // dayFirstLogin; the save key is written whenever the rule asks for it.
        public static bool CheckNoticePop(JObject noticeInfo, bool isRealPop)
        {
            if (noticeInfo == null)
            {
                return false;
            }

            // A missing or null popControl is passed as null so the rule decides the default.
            int? controlType = noticeInfo["popControl"] != null && noticeInfo["popControl"].Type != JTokenType.Null
                ? (int?)noticeInfo["popControl"]
                : null;
            string gnId = noticeInfo["gnId"]?.ToString() ?? "";
            string prefsKey = Clone.Core.App.Notice.NoticePopRule.PopSaveKey + gnId;
            // A missing session or flag counts as not the day's first login.
            bool dayFirstLogin = CloneApp.Session?.GameLogin?["dayFirstLogin"]?.Value<bool>() ?? false;
            var verdict = Clone.Core.App.Notice.NoticePopRule.Check(
                controlType, PlayerPrefs.GetString(prefsKey), dayFirstLogin, isRealPop);
            if (verdict.WriteSaveKey)
            {
                PlayerPrefs.SetString(prefsKey, gnId);
            }

            return verdict.Pop;
        }

        // GAME_OPEN's popActivity (.lua GAME_OPEN_WORK): the activityId of the first notice that
        // passes the pop filter (sort order = server order); popCount caps at 3 (the work's retry
        // counter). 0 while a notice window is already showing — the shared gate.
        public static int GetPopActivityId(bool isRealPop, int popCount = 0)
        {
            if (popCount >= 3)
            {
                return 0;
            }

            var noticeList = GetNowSceneNoticeInfo() ?? new List<JObject>();
            if (noticeList.Count <= 0)
            {
                return 0;
            }

            if (IsNoticeWindowShowed())
            {
                return 0;
            }

            // Notices are checked in server order and CheckNoticePop may write save keys as it
            // goes, so a notice passed over earlier has already had its key updated.
            foreach (JObject noticeInfo in noticeList)
            {
                if (CheckNoticePop(noticeInfo, isRealPop))
                {
                    // A matching notice with no activityId yields 0, the same as no match.
                    return (int?)noticeInfo["activityId"] ?? 0;
                }
            }

            return 0;
        }
    }
}
