using Newtonsoft.Json.Linq;
using Clone.Core.Slot;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of the two services every NotEnoughGoldWin in the title shares:
    /// SessionInfo.GameLogin.userReliefInfo (the relief policy the server ships at
    /// login) and the gate in front of the relief window.
    /// </summary>
    public static class ReliefChecker
    {
        /// <summary>Clone of ReliefChecker.cs:NOT_ENOUGH_GOLD_KEY "当前金币不足".</summary>
        public const string NotEnoughGoldKey = "当前金币不足";

        public const string ReliefWindowName = "ReliefWindow";

        private static SessionInfo sInfoSession;
        private static ReliefInfo sInfo;

        /// <summary>
        /// The relief policy of the current session; null when it carries none.
        /// </summary>
        public static ReliefInfo Info
        {
            get
            {
                // Cached against the session, and reparsed only when that session
                // is replaced rather than on every call.
                SessionInfo s = CloneApp.Session;
                // The policy is compared by reference, so a new session is reparsed even if its
                // content is equal. A null session caches null.
                if (!ReferenceEquals(s, sInfoSession))
                {
                    sInfoSession = s;
                    sInfo = Parse(s);
                }
                return sInfo;
            }
        }

        private static ReliefInfo Parse(SessionInfo s)
        {
            JToken token = s?.GameLogin?["userReliefInfo"];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            return new ReliefInfo
            {
                ReceiveJq = token["receiveJQ"]?.ToObject<long>() ?? 0,
                ReceiveCount = token["receiveCount"]?.ToObject<int>() ?? 0,
                ReceiveMaxNum = token["receiveMaxNum"]?.ToObject<int>() ?? 0,
                ReceiveMinJq = token["receiveMinJQ"]?.ToObject<long>() ?? 0,
            };
        }

        private static bool IsLobby => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LobbyScene";

        /// <summary>
        /// Opens the relief window when the decision says so (at once in the lobby,
        /// through the game's request elsewhere); otherwise tips when asked and calls
        /// onNoRelief.
        /// </summary>
        public static void Apply(ReliefDecision d, System.Action<bool, bool> onNoRelief)
        {
            if (d.Show)
            {
                // In the lobby there is no game server to ask, so the window opens at once.
                if (IsLobby)
                {
                    ShowReliefWindow();
                    return;
                }

                SyncPlayVipThenRelief();
                return;
            }

            if (d.NotEnoughTip)
            {
                Toast.Show(Lang.Tr(NotEnoughGoldKey));
            }

            // onNoRelief runs only when no window is shown.
            onNoRelief?.Invoke(d.TooMuchJq, d.NoTimes);
        }

        /// <summary>
        /// How many times the first-gift shop was asked for. Purchases are disabled, so
        /// that request is logged and toasted, never bought.
        /// </summary>
        public static int FirstGiftRequests { get; private set; }

        public static void DefaultNoRelief(string precedingTip = null)
        {
            CloneApp.Note("ShowWindowAsync(UIFirstGiftWindow) -> D4 stand-in" +
                          (string.IsNullOrEmpty(precedingTip) ? "" : " (logged only: the tip stays)"));
            FirstGiftRequests++;
            // When a preceding tip is given, no second toast is shown over it.
            if (string.IsNullOrEmpty(precedingTip))
            {
                Toast.Show("092 UIFirstGiftWindow: purchases disabled (D4, play money)");
            }
        }

        /// <summary>
        /// Asks the game server for the relief window; without a game connection the
        /// window opens on the next frame.
        /// </summary>
        private static void SyncPlayVipThenRelief()
        {
            ZeusGame game = ZeusGame.Current;
            if (game?.Relief != null)
            {
                bool sent = game.Relief.RequestWindow();
                CloneApp.Note("SyncPlayVipReqDef 0x1214 (open win 2 = ReliefWin) " +
                              (sent ? "sent" : "not sent (no game connection)"));
                return;
            }

            CloneApp.Note("SyncPlayVipReqDef (open win 2 = ReliefWin) -> no game socket: answered next frame");
            Windows.CloneRunner.Run(AnswerNextFrame());
        }

        private static System.Collections.IEnumerator AnswerNextFrame()
        {
            // Waiting one frame lets the caller finish before the window opens.
            yield return null;
            ShowReliefWindow();
        }

        public static void ShowReliefWindow()
        {
            // Counted before trying, so failed opens are counted too.
            ReliefWindowRequests++;
            try
            {
                if (WindowLaunchers.Show(ReliefWindowName))
                {
                    CloneApp.Note("ShowWindowAsync(ReliefWindow)");
                    return;
                }

                Toast.NotInCloneYet("054 ReliefWindow");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogWarning("[Clone] ReliefWindow open failed: " + e.Message);
                CloneApp.Note("ReliefWindow open failed: " + e.Message);
            }
        }

        /// <summary>Relief window requests this session.</summary>
        public static int ReliefWindowRequests { get; private set; }
    }
}
