using Clone.Core.App.Notice;
using Clone.Core.Net.Messages;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of gameScene.cs:ProcessCmd_RankActivitynotice: keeps the last rank-activity
    /// notice and opens the bonus-point window for it, or hands it to
    /// SceneInitCompleteOperate while the scene is still loading.
    /// </summary>
    public static class RankActivityCmd
    {
        public static RankActivityNoticeDef Info { get; private set; }

        /// <summary>Fired whenever a notice arrives.</summary>
        public static event System.Action<RankActivityNoticeDef> InfoChanged;

        public static int Handled { get; private set; }

        /// <summary>
        /// Handles one rank-activity notice.
        /// </summary>
        public static void OnDo(RankActivityNoticeDef msg, int gameId)
        {
            Handled++;
            // Info and InfoChanged are updated for every notice, including those that never open a
            // window.
            Info = msg;
            InfoChanged?.Invoke(msg);

            if (!ActivityNoticeRules.ShouldShowBonus(msg.iBet, (int)msg.cState))
            {
                return;
            }

            // While the scene is still loading, the notice is held for SceneInitCompleteOperate.
            // That class may also drop it, depending on the game.
            if (!SceneInitCompleteOperate.SceneInitDone)
            {
                SceneInitCompleteOperate.OnRankActivityNotice(msg, gameId);
            }
            else
            {
                Clone.Runtime.Windows.UIBonusPointWindow.Open(msg.iBet);
            }
        }

        public static void Reset()
        {
            Info = null;
        }
    }
}
