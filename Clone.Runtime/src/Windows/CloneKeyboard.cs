using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Windows
{
    public class CloneKeyboard : MonoBehaviour
    {
        /// <summary>
        /// The guard is static so the soft keyboard state sampled in Update is the same state
        /// HandleEscape reads, whichever instance samples it.
        /// </summary>
        private static readonly SoftKeyboardBackGuard sKeyboardGuard = new SoftKeyboardBackGuard();

        private void Update()
        {
            // Sampled every frame on Android, before Esc is handled below, so the guard can see
            // whether the keyboard was up at a given time even after it has already closed.
            if (Application.platform == RuntimePlatform.Android) sKeyboardGuard.Sample(
                TouchScreenKeyboard.visible, Time.realtimeSinceStartupAsDouble);
            if (Input.GetKeyUp(KeyCode.Escape)) HandleEscape();
        }

        // Esc on PC, the system Back key on a phone (Unity maps both to
        // Input.GetKeyUp(KeyCode.Escape)). A press that the keyboard guard
        // assigns to the soft keyboard must not fall through to quit or close
        // a window.
        public static void HandleEscape()
        {
            // With no window system there is nothing to close or quit through, so the press is
            // dropped.
            if (WindowSystem.Current == null) return;
            bool android = Application.platform == RuntimePlatform.Android;
            if (sKeyboardGuard.SwallowsBack(
                android,
                android && TouchScreenKeyboard.visible,
                Time.realtimeSinceStartupAsDouble))
            {
                CloneApp.Note("Back -> ignored: it belongs to the soft keyboard");
                return;
            }
            BackDecision d = Decide(android);
            switch (d.Action)
            {
                case BackAction.ExitConfirm:
                    QuitGuard.ExitGame();
                    break;

                case BackAction.CloseWindow:
                    CloneApp.Note("Back -> close " + d.Window);
                    WindowSystem.Current.Hide(d.Window);
                    break;

                case BackAction.ToggleGameMenu:
                    // The menu opens only where a top panel exists in the scene; otherwise the
                    // press does nothing.
                    Runtime.Olympus.Y3_Base_TopPanel tp = FindObjectOfType<Runtime.Olympus.Y3_Base_TopPanel>();
                    if (tp != null) { CloneApp.Note("Back -> game menu"); tp.BtnMenu(); }
                    break;
            }
        }

        // The whole android decision is in the policy; Android here is only how
        // a scene and a window list are read off the live game.
        public static BackDecision Decide(bool android)
        {
            string scene = SceneManager.GetActiveScene().name;
            // Any scene name not listed here is treated as Other by the policy.
            BackScene at = scene == "Boot" ? BackScene.Boot
                : scene == "LobbyScene" ? BackScene.Lobby
                : scene == "ZeusSlotScene" ? BackScene.Game : BackScene.Other;
            // Off Android the policy gets no window list and no transition flag, so the decision
            // rests on the scene and the alert state.
            if (!android) return BackPressPolicy.Decide(false, at, WindowApi.IsAlertActive, null, false, false);

            var windows = new System.Collections.Generic.List<BackWindow>();
            foreach (var w in WindowSystem.Current.Windows.LoadedWindows)
                windows.Add(new BackWindow(w.WindowName, w.WindowType, w.IsShowing(),
                    w.NeedBG || w.HideLobby || w.BlockBehind,
                    w.RootSorter != null ? w.RootSorter.CurRootDepth : 0));
            return BackPressPolicy.Decide(true, at, WindowApi.IsAlertActive, windows, false, SceneFlow.InTransition);
        }
    }
}
