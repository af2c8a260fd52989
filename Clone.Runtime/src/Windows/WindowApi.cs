/*
 * Global window helpers, an avatar painter and an editor mock for the ranking endpoint. The window
 * helpers first check that a WindowSystem is current and, for all but the two status properties,
 * that the registry carries the named window; otherwise they return false or do nothing. Tips and
 * the close alert open their window through ShowWindow and fill its component in the callback,
 * while confirm boxes are only queued as AlertData records in AlertWindowData. WindowMock attaches
 * its rank handler and the replay endpoints to the current mock backend once, building rank rows
 * from a fixed score table.
 */
using System;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Global helpers for the imported windows: floating tips, confirm boxes with callbacks and the request blocker.
    /// The helpers return false or do nothing when the scene has no <see cref="WindowSystem"/> or the registry lacks the window.
    /// </summary>
    public static class WindowApi
    {
        /// <summary>Shows a floating tip in the TipsWindow; returns false when unavailable.</summary>
        public static bool ShowTips(string content, float seconds = 2f, bool forceFix = false)
        {
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has("TipsWindow")) return false;
            // True is returned as soon as the show is requested; if the shown view has no
            // TipsWindow component, the callback returns early and the tip stays unset.
            ws.UI.ShowWindow("TipsWindow", w =>
            {
                var tips = (w.View as WindowHost)?.GetComponent<TipsWindow>();
                if (tips == null) return;
                tips.SetInfo(content, forceFix);
                tips.SetShowTime(seconds);
            });
            return true;
        }

        /// <summary>Shows a confirm box; returns false when unavailable (callers may then fall back to a plain popup).</summary>
        public static bool ShowAlert(string content, Action okCb = null, Action confirmCb = null, Action cancelCb = null, float autoConfirmSecond = 0f)
        {
            if (!AlertReady()) return false;
            // Nothing is opened here: the record is appended to AlertWindowData, and the confirm
            // helpers differ only in which AlertData fields they fill.
            AlertWindowData.Add(new AlertData { content = content, okCb = okCb, confirmCb = confirmCb, cancelCb = cancelCb, autoConfirmSecond = autoConfirmSecond });
            return true;
        }

        /// <summary>Shows a confirm box carrying a close callback (a no-op one when none is given).</summary>
        public static bool ShowCloseAlert(string content, Action okCb = null, Action closeFn = null)
        {
            if (!AlertReady()) return false;
            // A null closeFn becomes an empty delegate and hasCloseFn is set, so the record always
            // carries a callable close callback.
            AlertWindowData.Add(new AlertData { content = content, okCb = okCb, closeFn = closeFn ?? delegate { }, hasCloseFn = true });
            return true;
        }

        /// <summary>Shows a confirm box tagged with a key.</summary>
        public static bool ShowKeyAlert(int key, string content, Action okCb = null, Action confirmCb = null, Action cancelCb = null, float autoConfirmSecond = 0f, bool reverse = false)
        {
            if (!AlertReady()) return false;
            AlertWindowData.Add(new AlertData { key = key, content = content, okCb = okCb, confirmCb = confirmCb, cancelCb = cancelCb, autoConfirmSecond = autoConfirmSecond, reverse = reverse });
            return true;
        }

        /// <summary>Shows a confirm box with its buttons reversed.</summary>
        public static bool ShowReversedAlert(string content, Action confirmCb, Action cancelCb)
        {
            if (!AlertReady()) return false;
            AlertWindowData.Add(new AlertData { content = content, confirmCb = confirmCb, cancelCb = cancelCb, reverse = true });
            return true;
        }

        /// <summary>
        /// Shared guard for the four queueing helpers; without the AlertWindow entry they return
        /// false before anything is queued.
        /// </summary>
        private static bool AlertReady()
        {
            return WindowSystem.Current != null && WindowRegistry.Has("AlertWindow");
        }

        /// <summary>Is an alert window currently on screen?</summary>
        public static bool IsAlertActive =>
            WindowSystem.Current != null && WindowSystem.Current.UI.IsActiveWindow("AlertWindow");

        /// <summary>The imported alert with ok, cancel and close callbacks and optional button texts and title.</summary>
        public static bool ShowAlertClose(string content, Action okCb = null, Action cancelCb = null, Action closeCb = null, string okText = null, string cancelText = null, string title = null)
        {
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has("AlertCloseWindow")) return false;
            ws.UI.ShowWindow("AlertCloseWindow", w =>
            {
                var closeAlert = (w.View as WindowHost)?.GetComponent<AlertCloseWindow>();
                if (closeAlert != null)
                    closeAlert.SetInfo(content, okCb, cancelCb, closeCb, okText, cancelText, title);
            });
            return true;
        }

        /// <summary>Turns the full-screen request blocker on.</summary>
        public static void ShowBlockWindow()
        {
            var ws = WindowSystem.Current;
            // The guard checks for UIWaitWindow, not a window named after the call, so without
            // that registry entry both blocker calls are silent no-ops.
            if (ws != null && WindowRegistry.Has("UIWaitWindow")) ws.UI.ShowBlockWindow();
        }

        /// <summary>Releases the blocker.</summary>
        public static void HideBlockWindow()
        {
            var ws = WindowSystem.Current;
            if (ws != null && WindowRegistry.Has("UIWaitWindow")) ws.UI.HideBlockWindow();
        }

        /// <summary>Is the request blocker on?</summary>
        public static bool IsBlockWindowActive =>
            WindowSystem.Current != null && WindowSystem.Current.UI.GetBlockWindowActive();
    }

    public static class WindowArt
    {
        /// <summary>
        /// Used when frameId is zero or negative, and as the sprite fallback when
        /// props_&lt;frameId&gt; is not imported.
        /// </summary>
        public const int DefaultFrameId = 4000;

        /// <summary>Avatar setup: bundled fallback icon first, then the remote image, then the frame sprite and its effect.</summary>
        public static void SetAvatar(GameObject avatarNode, string avatarUrl, int gender, int frameId)
        {
            if (avatarNode == null) return;
            var host = avatarNode.GetComponent<LuaHost>();
            if (host == null) return;

            var portrait = host.Go("imgAvatar") != null ? host.Go("imgAvatar").GetComponent<RawImage>() : null;
            if (portrait != null)
            {
                Texture2D fallback = null;
                // A numeric avatarUrl such as "7" looks up img_icon_7; a non-numeric URL, or a
                // missing icon, falls back to the gender icon, where gender 2 picks img_touxiang2
                // and any other value img_touxiang1.
                if (int.TryParse(avatarUrl, out var avatarId))
                    fallback = WindowRegistry.FindUserIcon("img_icon_" + avatarId);
                if (fallback == null)
                    fallback = WindowRegistry.FindUserIcon(gender == 2 ? "img_touxiang2" : "img_touxiang1");
                if (fallback != null) portrait.texture = fallback;
                // The bundled fallback is assigned first, then AvatarImageLoader.Apply gets the
                // same RawImage and the raw URL.
                AvatarImageLoader.Apply(portrait, avatarUrl);
            }

            var frame = host.Obj<Image>("imgFrame");
            if (frame == null) return;
            if (frameId <= 0) frameId = DefaultFrameId;
            // If neither props_<id> nor props_4000 exists, the frame is still activated but keeps
            // whatever sprite it already had.
            var sprite = WindowRegistry.FindSprite("props_" + frameId) ?? WindowRegistry.FindSprite("props_" + DefaultFrameId);
            frame.gameObject.SetActive(true);
            if (sprite != null) frame.sprite = sprite;

            var effect = host.Go("rtEffContainer");
            // When the normalised id has an effect and Show reports success, the frame image is
            // hidden so only the effect shows; without an effect, the container is hidden only
            // when it holds children.
            long normalized = AvatarFrameEffect.Rule.Normalise(frameId);
            if (effect != null && AvatarFrameEffect.Rule.HasEffect(normalized))
            {
                if (AvatarFrameEffect.Show(effect.transform, normalized)) frame.gameObject.SetActive(false);
            }
            else if (effect != null && effect.transform.childCount > 0) effect.SetActive(false);
        }
    }

    /// <summary>
    /// Editor-play mock handlers registered on <see cref="CloneApp.MockBackend"/>: the ranking endpoint and the replay
    /// endpoints handed to the replay mock. Safe to call repeatedly; registers once per backend.
    /// </summary>
    public static class WindowMock
    {
        /// <summary>
        /// Identity of the backend already set up; a different MockBackend instance triggers a
        /// fresh registration, the same one is skipped.
        /// </summary>
        private static MockHttpBackend sRegisteredOn;
        /// <summary>
        /// Synthetic rows appended after the ten table rows of each rank type; negative values
        /// count as zero.
        /// </summary>
        public static int RankExtraRows;

        public static void Register()
        {
            var b = CloneApp.MockBackend;
            if (b == null || ReferenceEquals(b, sRegisteredOn)) return;
            RegisterRank(b);
            Slot.ZeusReplayMock.Configure(MockReplayEndpoints.Register(b));
            // Recorded only after both registrations, so a throw above leaves the backend eligible
            // for another attempt.
            sRegisteredOn = b;
        }

        /// <summary>getScoreRank.do — the ranking payload, switchable between types 1..4.</summary>
        private static void RegisterRank(MockHttpBackend backend)
        {
            backend.RegisterEndpoint("rank/getScoreRank.do", r =>
            {
                // Invalid or out-of-range input falls back: rankType outside 1..4 becomes 1, page
                // below 1 becomes 1, count below 1 becomes 10.
                int rankType = int.TryParse(r.Get("rankType"), out var rt) && rt >= 1 && rt <= 4 ? rt : 1;
                int page = int.TryParse(r.Get("page"), out var pg) && pg >= 1 ? pg : 1;
                int count = int.TryParse(r.Get("count"), out var ct) && ct >= 1 ? ct : 10;
                // Each request is logged as "type:page", for example "2:1", in the public
                // RankRequests list.
                RankRequests.Add(rankType + ":" + page);
                // Example: ten table scores plus RankExtraRows 5 gives total 15.
                int total = RankScores[rankType].Length + Math.Max(0, RankExtraRows);
                var list = new JsonArray();
                // Rows are indexed globally across pages: page 2 with count 10 and total 15 yields
                // i from 10 to 14, five rows; a page past the end yields an empty list.
                for (int i = (page - 1) * count; i < Math.Min(total, page * count); i++)
                {
                    // Past the table, scores drop 1000 per extra row from the last table value,
                    // floored at 1; for rankType 2, i = 10 gives 400000 - 1000 = 399000 and i = 11
                    // gives 398000.
                    var score = i < RankScores[rankType].Length
                        ? RankScores[rankType][i]
                        : Math.Max(1L, RankScores[rankType][RankScores[rankType].Length - 1] - (i - RankScores[rankType].Length + 1) * 1000);
                    // Row fields derive from i: iconUrl cycles 0..8, the top three get frames 4034
                    // to 4036, rankNum is i + 1 and sexType alternates 1 and 2.
                    list.Add(new JsonObject()
                        .Add("iconUrl", (i % 9).ToString(CultureInfo.InvariantCulture))
                        .Add("headFrameId", i < 3 ? 4034 + i : 4000)
                        .Add("JQNum", score)
                        .Add("userName", "guest_" + (101 + i * 7).ToString(CultureInfo.InvariantCulture))
                        .Add("rankNum", i + 1)
                        .Add("rankType", rankType)
                        .Add("sexType", i % 2 == 0 ? 1 : 2)
                        .Add("userId", 600000000L + i)
                        .Add("vipLevel", 0).Add("declaration", "").Add("declarationRich", null)
                        .Add("platformId", 640000));
                }
                // Only rank type 1 reports the wallet gold as myScore; every other type, or a
                // missing wallet view, reports 0.
                long myScore = rankType == 1 && CloneApp.WalletView != null ? CloneApp.WalletView.Gold : 0L;
                return (object)new JsonObject()
                    .Add("total", total).Add("rankType", rankType)
                    .Add("extData", new JsonObject().Add("myScore", myScore))
                    .Add("myRank", 0).Add("list", list).Add("timeFlag", "mock");
            }, true);
        }

        /// <summary>
        /// Index 0 is an empty placeholder so the clamped rankType 1..4 indexes its table directly;
        /// each real table holds ten descending scores.
        /// </summary>
        private static readonly long[][] RankScores = new[]
        {
            new long[0],
            new[] { 1568000000L, 1320000000L, 974000000L, 908000000L, 800000000L, 640000000L, 520000000L, 410000000L, 300000000L, 220000000L },
            new[] { 9800000L, 7400000L, 6100000L, 4300000L, 3500000L, 2800000L, 2100000L, 1500000L, 900000L, 400000L },
            new[] { 5200000L, 4400000L, 3900000L, 2600000L, 2100000L, 1700000L, 1100000L, 800000L, 500000L, 200000L },
            new[] { 880000000L, 760000000L, 610000000L, 540000000L, 470000000L, 390000000L, 300000000L, 240000000L, 150000000L, 90000000L }
        };
        public static readonly System.Collections.Generic.List<string> RankRequests = new System.Collections.Generic.List<string>();
    }
}
