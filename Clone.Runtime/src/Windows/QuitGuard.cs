using System;
using Clone.Core.App;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Quit confirmation: hooks Application.wantsToQuit and, outside the
    /// editor, asks with a 确定/取消 dialog before closing the game.
    /// Installed once at startup, so any scene gets the behaviour without
    /// per-window wiring.
    /// </summary>
    public static class QuitGuard
    {
        static bool sExit;

        static readonly bool sVerify;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            // `-=` first keeps the listener to exactly one handler.
            sExit = false;
            // Removing before adding keeps exactly one handler, even if Init runs more than once
            // in a process.
            UnityEngine.Application.wantsToQuit -= OnWantsToQuit;
            UnityEngine.Application.wantsToQuit += OnWantsToQuit;
            var go = new GameObject("CloneKeyboard");
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<CloneKeyboard>();
        }

        static bool OnWantsToQuit()
        {
            // Returning true lets Unity quit: in the editor, when sVerify is set, or once the user
            // has confirmed.
            if (UnityEngine.Application.isEditor || sVerify || sExit) return true;
            // While the prompt is shown the quit is cancelled; confirming sets sExit and calls
            // Quit again, which then passes.
            return !AskConfirm();
        }

        /// <summary>
        /// Closes the game, asking first when the prompt can be shown.
        /// </summary>
        public static void ExitGame()
        {
            // When the prompt cannot be shown, the game quits without asking.
            if (!AskConfirm()) DoQuit();
        }

        /// <summary>
        /// 确定要关闭游戏吗？ prompt; confirming quits.
        /// </summary>
        public static bool AskConfirm()
        {
            // After confirmation no further prompt is shown.
            if (sExit) return false;
            return WindowApi.ShowAlert(Lang.Tr("确定要关闭游戏吗？"), null,
                () => { sExit = true; DoQuit(); }, () => { });
        }

        static void DoQuit()
        {
            sExit = true;
            UnityEngine.Application.Quit();
        }
    }
}
