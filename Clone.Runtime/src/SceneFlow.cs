/*
 * Serializes scene changes through one busy flag and runs each change as a coroutine on
 * CloneRunner. Run and Load set the flag and refuse a second change while it is set. StartLoad
 * clears it when the async load completes or fails to start. The live flows clear it themselves
 * when preparation fails. The covered path, WaitForPause, shows an optional block window, freezes
 * time, waits in real time and then loads. LoadLobby picks between leaving a game scene,
 * re-entering the live game and a plain load.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Clone.Runtime.Windows;

namespace Clone.Runtime
{
    public static class SceneFlow
    {
        public const string Boot = "Boot";
        public const string Lobby = "LobbyScene";
        public const string Olympus = "ZeusSlotScene";
        public const string Billionaire = "BillionaireScene";

        public const float CoverSeconds = 0.3f;
        public const float FreezeSeconds = 0.1f;

        public const float ExitBlockSeconds = 0.5f;

        static bool sBusy;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() => sBusy = false;

        public static bool InTransition => sBusy;

        /// <summary>
        /// Any scene other than Boot and the lobby counts as a game scene, including names not
        /// listed here.
        /// </summary>
        public static bool IsGameScene(string scene) => scene != Boot && scene != Lobby;

        public static void LoadLobby()
        {
            // Leaving a game scene takes priority. A pending live re-entry is checked only outside
            // game scenes.
            if (IsGameScene(SceneManager.GetActiveScene().name))
            {
                Run(ExitGameToLobby());
                return;
            }
            if (CloneLiveEntry.ReenterDue())
            {
                Run(LiveReenterOlympus());
                return;
            }
            Load(Lobby);
        }

        public static void LoadLogin() => LoadSceneAsync(Boot, dontShowBlockWindow: false);

        public static void LoadOlympus()
        {
            if (CloneApp.IsLive)
            {
                Run(LiveEnterOlympus());
                return;
            }

            LoadSceneAsync(Olympus, dontShowBlockWindow: true);
        }

        static System.Collections.IEnumerator LiveEnterOlympus()
        {
            string error = null;
            var ok = false;
            // Preparation runs on a worker thread while the coroutine polls each frame, so the
            // main thread keeps drawing.
            var task = System.Threading.Tasks.Task.Run(() => ok = CloneLiveEntry.Prepare(out error));
            while (!task.IsCompleted) yield return null;

            if (task.IsFaulted)
            {
                ok = false;
                // A thrown exception is folded into the same failure path as a false result.
                error = task.Exception?.GetBaseException().Message;
            }

            if (!ok)
            {
                // The flag must be cleared by hand here, because no load starts that could clear
                // it on completion.
                sBusy = false;
                Debug.LogError("[Clone scene] live entry failed: " + error);
                WindowApi.ShowAlert(error ?? "the server could not be reached");
                yield break;
            }

            yield return WaitForPause(Olympus, dontShowBlockWindow: true);
        }

        static System.Collections.IEnumerator LiveReenterOlympus()
        {
            string error = null;
            var ok = false;
            var task = System.Threading.Tasks.Task.Run(() => ok = CloneLiveEntry.PrepareReenter(out error));
            while (!task.IsCompleted) yield return null;

            if (task.IsFaulted)
            {
                ok = false;
                error = task.Exception?.GetBaseException().Message;
            }

            if (!ok)
            {
                Debug.LogWarning("[Clone scene] re-entry skipped: " + error);
                // Clearing the flag first is required, or Load would see it set and ignore the
                // fallback to the lobby.
                sBusy = false;
                Load(Lobby);
                yield break;
            }

            yield return WaitForPause(Olympus, dontShowBlockWindow: true);
        }

        public static void LoadSceneAsync(string scene, bool dontShowBlockWindow = false)
        {
            Run(WaitForPause(scene, dontShowBlockWindow));
        }

        static void Run(System.Collections.IEnumerator flow)
        {
            if (sBusy)
            {
                Debug.LogWarning("[Clone scene] a scene change is already running; ignored");
                return;
            }
            sBusy = true;
            CloneRunner.Run(flow);
        }

        static System.Collections.IEnumerator WaitForPause(string scene, bool dontShowBlockWindow)
        {
            // Set before the cover and freeze so the drag constraint already matches the
            // destination scene.
            WindowSizeController.ConstraintDrag = IsGameScene(scene);

            UITouchFeedbackWindow.HideClickEff();
            if (!dontShowBlockWindow)
            {
                WindowApi.ShowBlockWindow();
                // Waits one frame so the block window is drawn before the cover delay starts.
                yield return null;
                yield return new WaitForSecondsRealtime(CoverSeconds);
            }

            // Time is frozen, so every wait here and after must be real-time. A scaled wait would
            // never end while timeScale is 0.
            Time.timeScale = 0f;
            yield return new WaitForSecondsRealtime(FreezeSeconds);

            StartLoad(scene);
        }

        static System.Collections.IEnumerator ExitGameToLobby()
        {
            // This short block window is hidden again before WaitForPause shows its own one for
            // the load.
            WindowApi.ShowBlockWindow();
            yield return new WaitForSecondsRealtime(ExitBlockSeconds);
            WindowApi.HideBlockWindow();

            if (CloneApp.IsLive) CloneApp.RefreshLiveHall(true);

            yield return WaitForPause(Lobby, dontShowBlockWindow: false);
        }

        /// <summary>
        /// The direct path without cover or freeze. It is used for the plain lobby load and the
        /// re-entry fallback.
        /// </summary>
        static void Load(string scene)
        {
            if (sBusy)
            {
                Debug.LogWarning("[Clone scene] a scene change is already running; ignored");
                return;
            }
            sBusy = true;
            WindowSizeController.ConstraintDrag = IsGameScene(scene);
            StartLoad(scene);
        }

        static void StartLoad(string scene)
        {
            var op = SceneManager.LoadSceneAsync(scene);
            // A null operation means the scene could not be loaded, so the flag is cleared at once
            // instead of waiting for a completion that never comes.
            if (op == null)
            {
                sBusy = false;
                Debug.LogError("[Clone scene] cannot load " + scene);
                return;
            }
            op.completed += _ => sBusy = false;
        }
    }
}
