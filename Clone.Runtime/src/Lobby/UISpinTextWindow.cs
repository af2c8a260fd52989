/*
 * Runs the scrolling notice window. UISpinTextWindow subscribes to SpinTextData's notice event
 * while enabled. Showing the window starts SpinLoop, which pulls notices from SpinTextData one at
 * a time and lets CoPlaySpin choose a presentation by NoticeType until none is returned. A notice
 * that arrives while a loop runs is ignored, because the loop fetches the next one itself. VIP
 * login notices go to UISpinTextVIPLoginNotice, which fills both its banners and shows only the
 * one for the active scene. The last notice played is kept for the goto and avatar click handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using Clone.Core.App.SpinText;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby {
    /// <summary>
    /// Port of UISpinTextVIPLoginNotice.lua: pick the game or lobby banner depending on
    /// the active scene, apply the notice info (avatar + "欢迎尊贵的VIP{1}玩家{2}登录游戏！") and show it.
    /// </summary>
    [PortOf("UISpinTextVIPLoginNotice.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISpinTextVIPLoginNotice : MonoBehaviour {
        public void ShowNotice(SpinTextInfo info) {
            var host = LuaHost.Of(this);
            // Both banners are hidden first, so only the scene's banner ends up visible even if
            // the previous notice showed the other one.
            GameObject gameBanner = host.Go("GameBanner"), lobbyBanner = host.Go("LobbyBanner");
            if (gameBanner != null) gameBanner.SetActive(false);
            if (lobbyBanner != null) lobbyBanner.SetActive(false);
            string text = Lang.Tr("欢迎尊贵的VIP{1}玩家{2}登录游戏！", PlayVipData.CalLevel(info.PlayVipExp), info.UserName);
            // Both banners receive the avatar and text. The child search includes inactive objects
            // because the banners were just deactivated.
            foreach (var banner in new[] { lobbyBanner, gameBanner }) {
                if (banner == null) continue;
                var avatar = banner.GetComponentInChildren<Avatar>(true);
                if (avatar != null) avatar.Set(info.AvatarUrl, info.SexType, info.HeadFrameId);
                var rt = banner.GetComponentInChildren<RTLTextMeshPro>(true);
                if (rt != null) rt.text = text;
            }
            GameObject shown = SceneFlow.IsGameScene(SceneManager.GetActiveScene().name) ? gameBanner : lobbyBanner;
            if (shown != null) shown.SetActive(true);
        }

        /// <summary>Hides both banners once the notice's time is over.</summary>
        public void HideNotice() {
            var host = LuaHost.Of(this);
            GameObject gameBanner = host.Go("GameBanner"), lobbyBanner = host.Go("LobbyBanner");
            if (gameBanner != null) gameBanner.SetActive(false);
            if (lobbyBanner != null) lobbyBanner.SetActive(false);
        }
    }

    /// <summary>
    /// Port of UISpinTextWindow.lua: the auto-play SpinText marquee window -- subscribes to
    /// SpinTextData.OnChatChannelNotice, loops the notice feed playing types 10001 (GM, skip), 10003 (global, non-game
    /// scenes only), 1000 (skip), 11000 (VIP login banner) and the general feed, and stops the loop when a new spin starts.
    /// </summary>
    [PortOf("UISpinTextWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISpinTextWindow : MonoBehaviour, IWindowEvents, IClickHandler {
        protected LuaHost mHost;
        protected UISpinText mSpinText;
        protected GameObject mGeneralRoot, mMatchWinnerRoot;
        protected UISpinTextVIPLoginNotice mPlayVipLoginBanner;
        protected Coroutine mSpinCo;
        protected SpinTextInfo mCurData;
        /// <summary>
        /// Tracks whether OnChatChannelNotice is registered, so repeated OnEnable calls add it once
        /// and OnDisable removes it only if it was added.
        /// </summary>
        bool mSubbed;
        /// <summary>Marquee entries that the window has shown (headless-testable audit trail).</summary>
        public readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();

        protected void EnsureInit() {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            var spin = mHost.Go("spinText");
            mSpinText = spin != null ? spin.GetComponent<UISpinText>() : null;
            mGeneralRoot = mHost.Go("generalRoot");
            mMatchWinnerRoot = mHost.Go("matchWinnerRoot");
            mPlayVipLoginBanner = mHost.Port<UISpinTextVIPLoginNotice>("playVipLoginBanner");
        }

        protected virtual void Awake() { EnsureInit(); }
        protected virtual void OnEnable() {
            EnsureInit();
            if (!mSubbed) { SpinTextData.Get().OnChatChannelNotice.AddLuaCB(OnChatChannelNotice); mSubbed = true; }
        }
        protected virtual void OnDisable() {
            if (mSubbed) { SpinTextData.Get().OnChatChannelNotice.RemoveLuaCB(OnChatChannelNotice); mSubbed = false; }
            // Clearing the handle lets a notice start a new loop after re-enabling, since
            // OnChatChannelNotice ignores notices while mSpinCo is set.
            mSpinCo = null;
        }

        public void BeforeShow() { }
        public virtual void OnShow() {    // UISpinTextWindow.Show
            EnsureInit();
            if (mGeneralRoot != null) mGeneralRoot.SetActive(false);
            if (mMatchWinnerRoot != null) mMatchWinnerRoot.SetActive(false);
            StartSpin();
        }
        public void BeforeHide() { }
        public void OnHide() { }    // UISpinTextWindow.Hide

        protected void StopSpin() {
            if (mSpinCo != null) StopCoroutine(mSpinCo);
            mSpinCo = null;
        }
        protected SpinTextInfo GetNoticeInfo() { return SpinTextData.Get().GetNotice(); }   // UISpinTextWindow.GetNoticeInfo

        protected virtual void StartSpin() {    // UISpinTextWindow.StartSpin
            StopSpin();
            mLoopDone = false;
            // With no notice waiting, SpinLoop runs to its end inside StartCoroutine and sets
            // mLoopDone before the call returns. Storing that finished handle would block every
            // later notice in OnChatChannelNotice.
            var co = StartCoroutine(SpinLoop());
            if (!mLoopDone) mSpinCo = co;   // idle loop completed synchronously -> never mask a later StartSpin's mSpinCo
        }
        protected bool mLoopDone;

        protected virtual IEnumerator SpinLoop() {    // UISpinTextWindow.SpinLoop
            SpinTextInfo data = GetNoticeInfo();
            // GetNoticeInfo is read again after each notice finishes, so the loop keeps going
            // without a new StartSpin and ends at the first null.
            while (data != null) {
                SetText(data);
                var play = CoPlaySpin(data);
                while (play.MoveNext()) yield return play.Current;
                data = GetNoticeInfo();
            }
            if (mGeneralRoot != null) mGeneralRoot.SetActive(false);
            // Clearing mSpinCo lets the next notice event start a new loop.
            mSpinCo = null;
            mLoopDone = true;
        }

        protected virtual IEnumerator CoPlaySpin(SpinTextInfo info) {    // UISpinTextWindow.CoPlaySpin
            switch (info.NoticeType) {
                // yield break with no wait makes SpinLoop fetch the next notice in the same frame.
                // Types 10001 and 1000, and 10003 in game scenes, pass this way.
                case 10001: yield break;    // NOTICETYPE_GM: not supported
                case 10003:                 // NOTICETYPE_GLOBAL: not supported in game scenes
                    if (SceneFlow.IsGameScene(SceneManager.GetActiveScene().name)) yield break;
                    yield return new WaitForSeconds(3f);
                    break;
                case 1000: yield break;     // NOTICETYPE_MATCH_ROOM_RANK
                case 11000:                 // NOTICETYPE_VIPLOGIN
                    // Shown gets "vip:" plus the user name for each VIP notice, and the text for
                    // each general notice. Skipped types add nothing.
                    Shown.Add("vip:" + info.UserName);
                    if (mPlayVipLoginBanner != null) mPlayVipLoginBanner.ShowNotice(info);
                    // The banner stays up for four seconds, then both banners are hidden before
                    // the next notice.
                    yield return new WaitForSeconds(4f);
                    if (mPlayVipLoginBanner != null) mPlayVipLoginBanner.HideNotice();
                    break;
                default:                    // general feed: play the fade marquee
                    if (mGeneralRoot != null) mGeneralRoot.SetActive(true);
                    var txt = SpinTextData.TextOf(info);
                    Shown.Add(txt);
                    // Without a UISpinText the general root is shown, but the notice passes
                    // without waiting.
                    if (mSpinText != null) {
                        mSpinText.SetText(txt);
                        var spin = mSpinText.CoStartSpin();
                        while (spin.MoveNext()) yield return spin.Current;
                    }
                    break;
            }
        }
        /// <summary>
        /// The notice is recorded before it plays and is never cleared, so the click handlers see
        /// the last notice played even after the loop ends.
        /// </summary>
        protected virtual void SetText(SpinTextInfo data) { mCurData = data; }
        protected SpinTextInfo GetCurSpinData() { return mCurData; }

        // --- click handlers -------------------------------------------------
        protected virtual void OnOpenNoticeWindow() {    // UISpinTextWindow.OnOpenNoticeWindow
            var cur = GetCurSpinData();
            int gameType = cur != null ? cur.GameType : 0;
            // Missing data or a GameType of zero or less does nothing. Only 2101 loads a scene;
            // any other type shows a not-yet toast.
            if (gameType <= 0) return;
            if (gameType == 2101) {       // QuickEnter(2101) -> slot 172
                CloneApp.Note("banner -> QuickEnter(2101) -> 172 ZeusSlotScene");
                SceneFlow.LoadOlympus();
                return;
            }
            Toast.NotInCloneYet("QuickEnter(" + gameType + ")");
        }
        void OnChatChannelNotice() {    // UISpinTextWindow.OnChatChannelNotice
            if (mSpinCo != null) return;    // a spin is running; the marquee re-checks when it finishes
            StartSpin();
        }
        protected void OnAvatarClick() {    // UISpinTextWindow.OnAvatarClick
            var cur = GetCurSpinData();
            long userId = cur != null ? cur.UserId : 0L;
            // A missing notice or a UserId of zero or less only logs. The player's own id opens
            // nothing.
            if (userId <= 0) { Debug.LogWarning("[UISpinTextWindow:OnAvatarClick] -> userId not found"); return; }
            if (CloneApp.Session != null && CloneApp.Session.UserId == userId) return;   // skip own avatar
            UserInfoWindow.ShowUserInfoWindow(userId);
        }
        /// <summary>
        /// "Btn_goto" and "OnOpenNoticeWindow" reach the same handler. Any other name shows a
        /// not-yet toast.
        /// </summary>
        public virtual void OnButtonClick(string clicked, LuaHost target) {
            switch (clicked) {
                case "Btn_goto": OnOpenNoticeWindow(); break;
                case "OnOpenNoticeWindow": OnOpenNoticeWindow(); break;
                case "OnAvatarClick": OnAvatarClick(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }
    }
}
