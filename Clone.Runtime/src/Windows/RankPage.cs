/*
 * Drives one rank tab. On enable it subscribes RefreshUI to DragonTigerRankData.onGet, requests
 * the rank info and hooks the list's ScrollRect so rows are culled to the viewport on every
 * scroll. When data arrives, RefreshUI toggles the open and hide object groups, fills the
 * first-place header (name, avatar, rolling score, game icon, replay button) and fills the list.
 * OnDisable undoes the subscription and the scroll listener and closes the right-side groups. Both
 * buttons check that the winner's game exists before entering or replaying it.
 */
using System;
using Clone.Core.App;
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// RankPage.lua -- one tab panel of UIRankWindow: the first-place winner
    /// on top and the remaining rows in the scroll list.
    /// </summary>
    [PortOf("RankPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class RankPage : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Played each time SetFirst fills the first-place header.
        /// </summary>
        public const string RollSound = "DragonTiger_Rank_NumberRoll";

        /// <summary>Scale of the winner's game icon.</summary>
        const float GameIconScale = 0.8f;

        /// <summary>
        /// These fields are set once by Init. A non-null mHost means every lookup has already run.
        /// </summary>
        LuaHost mHost;
        TMP_Text mUserName;
        GameEntryLoader mGameIconLoader;
        BetterRollNumber mRollNum;
        CloneListView mOsa;
        GameObject mRePlayBtn;
        /// <summary>
        /// True while RefreshUI is attached to onGet. SubEvent reads it so the handler is never
        /// added twice or removed when absent.
        /// </summary>
        bool mSubscribed;

        void Init()
        {
            if (mHost != null) return;   // Start vs OnEnable order is not load-bearing
            mHost = LuaHost.Of(this);
            mUserName = mHost.Obj<TMP_Text>("userName");
            mGameIconLoader = mHost.Port<GameEntryLoader>("gameIconLoader");
            mRollNum = mHost.Port<BetterRollNumber>("rollNum");
            mOsa = mHost.Obj<CloneListView>("osa");
            mRePlayBtn = mHost.Go("rePlayBtn");
        }

        void Awake() => Init();

        void OnEnable()
        {
            Init();
            // Passing false subscribes. Doing it before PullRankInfo means an onGet raised by the
            // pull reaches RefreshUI.
            SubEvent(false);
            DragonTigerRankData.PullRankInfo();
            // Re-cull the rows against the viewport on each scroll change.
            var sr = mOsa != null ? mOsa.GetComponent<ScrollRect>() : null;
            if (sr != null)
            {
                // The lambda is kept in mScrollCb because RemoveListener in OnDisable needs the
                // same delegate instance; a new lambda would not match.
                mScrollCb = _ => CullRows();
                sr.onValueChanged.AddListener(mScrollCb);
            }
        }

        // Rows overlapping the viewport are shown, the rest hidden.
        void CullRows()
        {
            // Unity's null comparison catches a destroyed component whose scroll callback still
            // fires.
            if (this == null || mOsa == null || mOsa.viewport == null) return;
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0
            // holds the bottom y and index 1 the top y.
            var vp = new Vector3[4];
            mOsa.viewport.GetWorldCorners(vp);
            var c = new Vector3[4];
            foreach (var item in mOsa.Items)
            {
                if (item == null) continue;
                ((RectTransform)item.transform).GetWorldCorners(c);
                // With a viewport spanning y 0 to 500, a row spanning 480 to 560 shows, while one
                // spanning 510 to 590 hides.
                bool show = c[1].y > vp[0].y && c[0].y < vp[1].y;   // bottom < top && top > bottom
                if (item.activeSelf != show) item.SetActive(show);
                if (!show) continue;
                // the embedded game icons share the row: cull them against
                // the viewport too, or they bleed past it.
                foreach (var gel in item.GetComponentsInChildren<GameEntryLoader>(true))
                {
                    // measure the inner icon when present.
                    var entry = gel.GetComponentInChildren<UIGameEntry>(true);
                    // The loader's own rect is the fallback when it holds no UIGameEntry.
                    var rt = (RectTransform)(entry != null ? entry.transform : gel.transform);
                    rt.GetWorldCorners(c);
                    // Icons test their vertical midpoint rather than overlap. With a viewport of 0
                    // to 500, an icon spanning 470 to 540 has a midpoint of 505 and hides, even
                    // though its row shows.
                    float mid = (c[0].y + c[1].y) * 0.5f;
                    bool gemShow = mid >= vp[0].y && mid <= vp[1].y;
                    if (gel.gameObject.activeSelf != gemShow) gel.gameObject.SetActive(gemShow);
                }
            }
        }
        /// <summary>
        /// Holds the listener added in OnEnable so OnDisable can remove exactly that one.
        /// </summary>
        UnityAction<Vector2> mScrollCb;

        void OnDisable()
        {
            // Passing true unsubscribes, so a disabled page stops reacting to onGet.
            SubEvent(true);
            var sr = mOsa != null ? mOsa.GetComponent<ScrollRect>() : null;
            if (sr != null && mScrollCb != null) sr.onValueChanged.RemoveListener(mScrollCb);
            mScrollCb = null;
            // SetBoth reads object arrays through mHost, so this call needs Init to have run.
            if (mHost != null) SetRightOpenObjs(false);
        }

        void SubEvent(bool remove)
        {
            // Returns when the requested state already holds: removing with nothing subscribed, or
            // adding while subscribed.
            if (remove == !mSubscribed) return;   // redundancy guard
            if (remove) DragonTigerRankData.onGet -= RefreshUI;
            else DragonTigerRankData.onGet += RefreshUI;
            mSubscribed = !remove;
        }

        void RefreshUI()
        {
            // The static onGet event can still call a destroyed page, and this check stops it.
            if (this == null) return;
            // CheckState runs first, so the groups are toggled even when SetFirst returns early
            // for lack of first-place data.
            CheckState();
            SetFirst();
            InitItem();
        }

        void InitItem()
        {
            var data = DragonTigerRankData.GetRankData();
            if (data == null || mOsa == null) return;
            // The callback fills row i from data[i]. A row without LuckyWinnerItem is skipped by
            // the null-conditional call.
            mOsa.Fill(data.Count, (go, i) =>
                go.GetComponent<LuckyWinnerItem>()?.UpdateFromModel(data[i], i));
            // Forcing the layout first lets CullRows measure the rows at their final heights.
            Canvas.ForceUpdateCanvases();   // rows are content-sized
            CullRows();
        }

        void SetFirst()
        {
            var first = DragonTigerRankData.GetFirstData();
            if (first == null) return;
            var baseInfo = first["baseInfo"];
            var info = first["winnerInfo"];
            if (mUserName != null)
                mUserName.text = (string)baseInfo["userName"];

            var avatar = mHost.Go("avatar");
            // A missing sexType falls back to 1 and a missing headFrameId to 0.
            WindowArt.SetAvatar(avatar, (string)baseInfo["iconUrl"],
                (int?)baseInfo["sexType"] ?? 1, (int?)baseInfo["headFrameId"] ?? 0);

            if (mRollNum != null)
            {
                // The formatter floors the rolled value, adds thousands separators and passes the
                // text through GetNumToSpriteStr.
                mRollNum.SetFnSetText(num =>
                    NumberUtil.GetNumToSpriteStr(NumberUtil.GetCommaString(NumberUtil.SafeFloor(num))));
                // The raw score is scaled by DisplayJQ before rolling, so the roll shows the
                // session's gold scale.
                mRollNum.Roll(DisplayJQ((long)info["score"]), true);
            }
            if (mGameIconLoader != null)
            {
                // display-only icon: no click binding.
                var entry = mGameIconLoader.LoadOnlyForShow(
                    (int)info["gameId"], "S");
                if (entry != null)
                    entry.transform.localScale = new Vector3(GameIconScale, GameIconScale, GameIconScale);
            }
            if (mRePlayBtn != null)
                mRePlayBtn.SetActive((bool?)info["hasRecord"] ?? false);

            Sound.Play(RollSound, 1f, 0f, 0f);
        }

        /// <summary>
        /// The raw score scaled by the session's gold scale (1 without a
        /// session) for display.
        /// </summary>
        public static long DisplayJQ(long raw) =>
            NumberUtil.GetDisplayJQ(raw, CloneApp.Session?.GoldScale ?? 1);

        /// <summary>
        /// Without first-place data both sides close. Otherwise the right side opens, and the left
        /// side opens only when the rank list exists.
        /// </summary>
        void CheckState()
        {
            if (DragonTigerRankData.GetFirstData() == null)
            {
                SetRightOpenObjs(false);
                SetLeftOpenObjs(false);
                return;
            }
            SetRightOpenObjs(true);
            SetLeftOpenObjs(DragonTigerRankData.GetRankData() != null);
        }

        void SetRightOpenObjs(bool state) => SetBoth("rightOpenObjs", "rightHideObjs", state);
        void SetLeftOpenObjs(bool state) => SetBoth("leftOpenObjs", "leftHideObjs", state);

        /// <summary>
        /// Each side has an open group and a hide group kept in opposite states: true shows the
        /// open objects and hides the hide objects.
        /// </summary>
        void SetBoth(string openName, string hideName, bool state)
        {
            foreach (var go in mHost.GoArray(openName))
                if (go != null) go.SetActive(state);
            foreach (var go in mHost.GoArray(hideName))
                if (go != null) go.SetActive(!state);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnQuickGame": BtnQuickGame(); break;
                case "BtnReplay": BtnReplay(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        void BtnQuickGame()
        {
            var first = DragonTigerRankData.GetFirstData();
            int gameId;
            // With no winner it enters the recommended game, or 2101 when the recommendation is 0.
            if (first == null)
            {
                int rec = DragonTigerRankData.GetRecommendGameId();
                QuickEnter(rec != 0 ? rec : 2101);
                return;
            }
            gameId = DragonTigerRankData.GameId(first);
            // A game id the client does not know shows the update-version alert instead of
            // entering.
            if (!DragonTigerRankData.GameExists(gameId))
            {
                WindowApi.ShowCloseAlert(Lang.Tr("请更新游戏版本"));
                return;
            }
            QuickEnter(gameId);
        }

        void BtnReplay()
        {
            var first = DragonTigerRankData.GetFirstData();
            if (first == null) return;
            int gameId = DragonTigerRankData.GameId(first);
            if (!DragonTigerRankData.GameExists(gameId))
            {
                WindowApi.ShowCloseAlert(Lang.Tr("请更新游戏版本"));
                return;
            }
            // Sets replay index 1, matching the first-place row being replayed, before the replay
            // starts.
            DragonTigerRankData.SetRePlayIndex(1);
            // The score comes from winnerInfo, and a missing userId becomes 0.
            Slot.GameReplayFlow.Replay(Slot.GameReplayFlow.EEnterReason.DTRank, false, gameId,
                (long)first["winnerInfo"]["score"], (long?)first["baseInfo"]["userId"] ?? 0);
        }

        /// <summary>
        /// Enters the game; only 2101 is available, other ids show a toast.
        /// </summary>
        public static void QuickEnter(int gameId)
        {
            // Only 2101 is wired. It stores 2101 under a per-user LastRoomType key, skipped
            // without a session, then loads the Olympus scene.
            if (gameId == 2101)
            {
                var info = CloneApp.Session;
                if (info != null)
                    PlayerPrefs.SetString("LastRoomType_" + info.UserId, "2101");
                CloneApp.Note("QuickEnter(2101) -> 172 ZeusSlotScene");
                SceneFlow.LoadOlympus();
                return;
            }
            // Every other id, including a recommendation that is not 2101, ends in this toast.
            Toast.NotInCloneYet("game " + gameId);
        }
    }
}
