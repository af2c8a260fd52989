using UnityEngine;
using UnityEngine.SceneManagement;
using Clone.Core.App.Notice;
using Clone.Core.Net.Messages;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of SceneInitCompleteOperate.cs: the banner the title puts up at the end of
    /// a scene load (138, UISimpleSpinTextWindow) and the rank-activity notice held
    /// until then.
    /// </summary>
    public static class SceneInitCompleteOperate
    {
        /// <summary>
        /// Delay between the scene's init completing and the banner.
        /// </summary>
        public const float BannerDelaySeconds = 2f;

        /// <summary>
        /// True once subscribed to the scene-init event.
        /// </summary>
        private static bool sSubscribed;

        private static Coroutine sPending;

        /// <summary>
        /// Clone of SceneInitCompleteOperate.cs:42.
        /// </summary>
        public const string BannerWindow = "UISimpleSpinTextWindow";

        private static RankActivityNoticeDef sRankActivityMsg;
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void Subscribe()
        {
            if (sSubscribed)
            {
                return;
            }
            sSubscribed = true;
            SlotEvents.GameSceneInitComplete += OnSceneInitComplete;
        }

        private static void OnSceneInitComplete(int gameId, int roomType)
        {
            // A new scene init cancels the previous banner timer, so only one banner opens after
            // scenes that load quickly one after another.
            if (sPending != null)
            {
                CloneRunner.Stop(sPending);
            }
            sPending = CloneRunner.Run(OpenBanner());

            // SceneInitDone is set after the banner timer starts, and before the held notice is
            // shown.
            SceneInitDone = true;

            // The held bonus-point window opens once the scene has finished loading.
            if (!ActivityNoticeRules.IsAGameFun(gameId))
            {
                ShowBonusPointWindow();
            }
        }

        /// <summary>True once any game scene's OnGameSceneInitComplete has run, this session.</summary>
        public static bool SceneInitDone { get; private set; }

        public static RankActivityNoticeDef PendingRankActivity => sRankActivityMsg;

        /// <summary>
        /// A scene starts loading: notices are held until its init completes.
        /// </summary>
        public static void BeginScene()
        {
            SceneInitDone = false;
            // A notice held for the previous scene is dropped.
            sRankActivityMsg = null;
        }

        public static void OnRankActivityNotice(RankActivityNoticeDef msg, int gameId)
        {
            if (!ActivityNoticeRules.KeepsPendingBonus(gameId))
            {
                return;
            }

            sRankActivityMsg = msg;
        }

        private static void ShowBonusPointWindow()
        {
            if (sRankActivityMsg == null)
            {
                return;
            }

            int bet = sRankActivityMsg.iBet;
            // The notice is cleared before the window opens, so it is shown once.
            sRankActivityMsg = null;
            Clone.Runtime.Windows.UIBonusPointWindow.Open(bet);
        }

        /// <summary>
        /// Clone of SceneInitCompleteOperate.cs:48-51: two seconds after the scene's init,
        /// the banner opens if the scene is still a game scene.
        /// </summary>
        private static System.Collections.IEnumerator OpenBanner()
        {
            yield return new WaitForSecondsRealtime(BannerDelaySeconds);
            // Cleared first, so a later scene init does not stop a coroutine that has already
            // finished.
            sPending = null;

            WindowSystem host = WindowSystem.Current;
            if (host == null)
            {
                yield break;
            }

            if (!WindowRegistry.Has(BannerWindow))
            {
                Debug.LogWarning($"[Clone scene] 138 {BannerWindow} is not in the registry (run import_all)");
                yield break;
            }

            // If the player has left for a non-game scene during the delay, no banner is shown.
            if (!SceneFlow.IsGameScene(SceneManager.GetActiveScene().name))
            {
                yield break;
            }

            Debug.Log($"[Clone banner] 138 {BannerWindow} opens " +
                      $"{BannerDelaySeconds.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)} s after the scene init " +
                      "(SceneInitCompleteOperate.lua:42-56)");
            host.Show(BannerWindow);
        }
    }
}
