using Clone.Core.App.Windows;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>LuckyWinnerWindow.lua</c> — the `049 LuckyWinnerWindow` window: the lucky
    /// winner roster plus the Dragon Tiger / Live Tiger rank toggles.
    /// </summary>
    [PortOf("LuckyWinnerWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LuckyWinnerWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "LuckyWinnerWindow";

        /// <summary>Port of <c>OpenMrg.OpenDTRankList.BGM</c>.</summary>
        public const string RankBgm = "DragonTiger_Rank_BGM";
        /// <summary>The hall's day lobby BGM.</summary>
        public const string LobbyBgm = "BGM_Hall_Day";

        /// <summary>The Dragon Tiger toggle's x position when the Live toggle is shown.</summary>
        const float TogglePosWithLive = 178f;

        UIToggle mShowToggle;

        /// <summary>Port of <c>UIManager.IsLiveOpen</c>.</summary>
        public static bool IsLiveOpen()
        {
            // Only a JSON boolean true counts; a missing session, hall, liveData or a string
            // "true" all read as closed.
            JToken show = CloneApp.Session?.Hall?["liveData"]?["showLive"];
            return show != null && show.Type == JTokenType.Boolean && (bool)show;
        }

        /// <summary>
        /// Port of <c>UIManager.ShowDragonTigerWindow</c>: open the rank window on its Dragon Tiger
        /// toggle.
        /// </summary>
        public static bool ShowDragonTiger(Action<LuckyWinnerWindow> cb = null)
        {
            return Open(live: false, cb: cb);
        }

        /// <summary>Port of <c>UIManager.ShowLiveTigerWindow</c>. Returns false (nothing) when the live rank is not open.</summary>
        public static bool ShowLive(Action<LuckyWinnerWindow> cb = null)
        {
            // The live toggle is never opened while live is closed.
            if (!IsLiveOpen()) return false;
            return Open(live: true, cb: cb);
        }

        static bool Open(bool live, Action<LuckyWinnerWindow> cb)
        {
            var ws = WindowSystem.Current;
            // Without a window system or a registered prefab the caller gets false and a toast
            // instead of an exception.
            if (ws == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("049 LuckyWinnerWindow");   // window not imported into this build
                return false;
            }

            ws.UI.ShowWindow(WindowName, w =>
            {
                var win = (w.View as WindowHost)?.GetComponent<LuckyWinnerWindow>();
                if (win == null) return;
                // The chosen toggle is stored before the callback runs so OnShow selects it; the
                // callback may never run if the view has no LuaHost window.
                win.mShowToggle = LuaHost.Of(win).Port<UIToggle>(live ? "tgLiveTiger" : "tgDragonTiger");
                cb?.Invoke(win);
            });
            return true;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            var host = LuaHost.Of(this);
            var tgLive = host.Go("tgLiveTiger");
            var tgDt   = host.Go("tgDragonTiger");
            bool live  = IsLiveOpen();

            // The live toggle only shows when live is open; otherwise the Dragon Tiger toggle
            // moves back to x 0 to take its place.
            if (tgLive != null) tgLive.SetActive(live);
            if (tgDt != null)
            {
                var rt = (RectTransform)tgDt.transform;
                var pos = rt.localPosition;
                pos.x = live ? TogglePosWithLive : 0f;
                rt.localPosition = pos;
            }

            // Opened without going through Open, the window defaults to the Dragon Tiger toggle.
            if (mShowToggle == null) mShowToggle = host.Port<UIToggle>("tgDragonTiger");
            mShowToggle?.Select();
            // The rank music replaces the lobby BGM while shown; OnHide switches back, so hiding
            // always restores the day lobby music.
            Sound.PlayMusic(RankBgm);
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            Sound.PlayMusic(LobbyBgm);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnClose":
                    GetComponent<WindowHost>()?.Hide();
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
