/*
 * Decides what the back button does from a snapshot of the open windows. BackWindow reduces a
 * window to its name, layer, showing state, modal flag and depth. BackPressPolicy.Decide checks
 * the platform, the scene, any scene change and any alert. It then closes the deepest eligible
 * window, toggles the game menu, offers the exit prompt or does nothing, and returns that choice
 * as a BackDecision.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    public sealed class BackWindow
    {
        public string Name { get; }

        public EWindowType Type { get; }

        public bool Showing { get; }

        public bool Modal { get; }

        public int Depth { get; }

        public BackWindow(string name, EWindowType type, bool showing, bool modal, int depth)
        {
            Name = name;
            Type = type;
            Showing = showing;
            Modal = modal;
            Depth = depth;
        }

        public static BackWindow FromSpec(WindowSpec s, bool showing, int depth)
        {
            if (s == null)
            {
                throw new ArgumentNullException(nameof(s));
            }
            return new BackWindow(
                s.Name,
                s.WindowType,
                showing,
                s.NeedBG || s.HideLobby || s.BlockBehind,
                depth);
        }
    }

    public readonly struct BackDecision
    {
        public BackAction Action { get; }

        public string Window { get; }

        public BackDecision(BackAction action, string window = null)
        {
            Action = action;
            Window = window;
        }
    }

    public static class BackPressPolicy
    {
        /// <summary>
        /// Windows with these exact names are skipped even when they are modal and showing.
        /// </summary>
        private static readonly HashSet<string> NeverClosed = new HashSet<string>(StringComparer.Ordinal)
        {
            "TipsWindow",
            "EffectWindow",
            "EffectWindowBigWin",
            "DLCDownloadWindow",
            "UITouchFeedbackWindow"
        };

        public static string PickTopClosable(IEnumerable<BackWindow> windows)
        {
            if (windows == null)
            {
                return null;
            }
            BackWindow best = null;
            foreach (BackWindow w in windows)
            {
                // Only modal windows that are showing and whose layer is below the alert layer (Topmost) can be
                // closed this way.
                if (w == null || !w.Showing || !w.Modal || w.Type == EWindowType.None || w.Type >= EWindowType.Topmost)
                {
                    continue;
                }
                if (NeverClosed.Contains(w.Name))
                {
                    continue;
                }
                // Because of >=, the later window in the sequence wins among equal depths. The
                // Topmost comparisons above rely on the enum's declared order.
                if (best == null || w.Depth >= best.Depth)
                {
                    best = w;
                }
            }
            return best?.Name;
        }

        public static bool AlertLayerShowing(IEnumerable<BackWindow> windows)
        {
            if (windows == null)
            {
                return false;
            }
            foreach (BackWindow w in windows)
            {
                // Any showing window at or above Topmost, except VersionUpdate, counts as an alert
                // and stops all back handling on Android.
                if (w != null && w.Showing && w.Type >= EWindowType.Topmost && w.Type != EWindowType.VersionUpdate)
                {
                    return true;
                }
            }
            return false;
        }

        public static BackDecision Decide(
            bool android,
            BackScene scene,
            bool alertActive,
            IEnumerable<BackWindow> windows,
            bool gameBusy,
            bool sceneChanging = false)
        {
            // Off Android, back only offers the exit prompt, and only in Boot (loading) or Lobby with no
            // alert up.
            if (!android)
            {
                // This path does not look at the window list, gameBusy or sceneChanging.
                if (scene != BackScene.Boot && scene != BackScene.Lobby)
                {
                    return new BackDecision(BackAction.None);
                }
                return alertActive ? new BackDecision(BackAction.None) : new BackDecision(BackAction.ExitConfirm);
            }
            // The Android checks run in order (scene change, Other scene, alert, closable window,
            // game menu), and the first one that matches decides.
            if (sceneChanging)
            {
                return new BackDecision(BackAction.None);
            }
            if (scene == BackScene.Other)
            {
                return new BackDecision(BackAction.None);
            }
            if (alertActive || AlertLayerShowing(windows))
            {
                return new BackDecision(BackAction.None);
            }
            string top = PickTopClosable(windows);
            if (top != null)
            {
                return new BackDecision(BackAction.CloseWindow, top);
            }
            if (scene == BackScene.Game)
            {
                return gameBusy ? new BackDecision(BackAction.None) : new BackDecision(BackAction.ToggleGameMenu);
            }
            // Boot, Lobby and any other scene besides Other and Game end at the exit prompt once
            // no window can be closed.
            return new BackDecision(BackAction.ExitConfirm);
        }
    }
}
