using UnityEngine;
using Clone.Core.Slot;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// The Slot building block that puts the win rank up on top of a game scene.
    ///
    /// It does one thing: decide, from data the player's own session already
    /// holds, whether to put the rank up. It never fetches anything over the network.
    /// </summary>
    public static class RankPopUper
    {
        public const string Key = "RankEnterGamePopUp";
        public const string Key24h = "Rank24hEnterGamePopUp";

        public const int ReasonToBGame = 1;
        public const int ReasonHitBigWin = 2;
        public const int ReasonBreak = 3;

        /// <summary>
        /// Broke (1), no relief (2) and recharged (4) bits since the last broke notice.
        /// </summary>
        private static int sState;

        private static bool sSubscribed;

        /// <summary>
        /// Reason, tab and frame of the last time the rank was put up.
        /// </summary>
        public static (int reason, int rankType, int frame) LastPop { get; private set; }

        /// <summary>How many times 140 has actually been put up, for the 069 log.</summary>
        public static int PopCount { get; private set; }

        /// <summary>
        /// Clears the state and subscribes once to the scene-init and jackpot events.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void Ctor()
        {
            sState = 0;
            if (sSubscribed)
            {
                return;
            }

            sSubscribed = true;
            SlotEvents.GameSceneInitComplete += OnGameSceneInitComplete;

            // A big win puts the rank up too.
            SlotEvents.GetJackpot += OnGetJackpot;
        }

        /// <summary>
        /// The server's clock now.
        /// </summary>
        private static double ServerNow()
        {
            return CloneApp.Clock.Now;
        }

        private static int ServerTimeZone()
        {
            return CloneApp.Session == null ? 0 : CloneApp.Session.TimeZone;
        }

        /// <summary>
        /// Stamps the entry pop as done today, in PlayerPrefs.
        /// </summary>
        public static void SetTodayEnterPopUp()
        {
            // The server time is stored as a float, so it keeps only about 7 significant digits.
            // Whether the stamp counts as today rests on RankPopRule.IsServerDateTimeToday.
            UnityEngine.PlayerPrefs.SetFloat(Key, (float)ServerNow());
        }

        public static bool IsTodayEnterPopUp()
        {
            return RankPopRule.IsServerDateTimeToday(
                UnityEngine.PlayerPrefs.GetFloat(Key, 0f), ServerNow(), ServerTimeZone());
        }

        public static void SetTodayEnterPopUp24h()
        {
            UnityEngine.PlayerPrefs.SetFloat(Key24h, (float)ServerNow());
        }

        public static bool IsTodayEnterPopUp24h()
        {
            return RankPopRule.IsServerDateTimeToday(
                UnityEngine.PlayerPrefs.GetFloat(Key24h, 0f), ServerNow(), ServerTimeZone());
        }

        /// <summary>
        /// Sets the two daily stamps: true stamps both as spent today, false deletes
        /// both keys. Nothing is shown here.
        /// </summary>
        public static void ResetDailyPops(bool poppedToday)
        {
            if (poppedToday)
            {
                SetTodayEnterPopUp();
                SetTodayEnterPopUp24h();
            }
            else
            {
                UnityEngine.PlayerPrefs.DeleteKey(Key);
                UnityEngine.PlayerPrefs.DeleteKey(Key24h);
            }
            UnityEngine.PlayerPrefs.Save();
            PopsAtReset = PopCount;
        }

        /// <summary>
        /// Clears both stamps, then stamps both as spent today.
        /// </summary>
        public static void PresetHostileThenReset()
        {
            // Deleting first and then stamping leaves both keys stamped with the current time,
            // whatever was stored before.
            ResetDailyPops(false);
            ResetDailyPops(true);
        }

        /// <summary>PopCount at the last reset: pops that landed after it are counted from here.</summary>
        public static int PopsAtReset { get; private set; }

        /// <summary>
        /// Live SessionInfo.GameLogin.backControlParams.b_game_pop_info, or null when
        /// none came.
        /// </summary>
        public static BGamePopInfo PopInfo()
        {
            var info = CloneApp.Session?.GameLogin?["backControlParams"]?["b_game_pop_info"];
            if (info == null || info.Type == JTokenType.Null)
            {
                return null;
            }

            return new BGamePopInfo
            {
                Pop1Min = (long?)info["pop1Min"] ?? 0,
                Pop2Max = (long?)info["pop2Max"] ?? 0,
                Pop3MinBet = (double?)info["pop3MinBet"] ?? 0,
                Pop3Min = (long?)info["pop3Min"] ?? 0,
            };
        }

        /// <summary>
        /// Clone of gameScene.cs:OnGameSceneInitComplete
        /// </summary>
        private static void OnGameSceneInitComplete(int gameId, int roomType)
        {
            var (tab, stamp) = RankPopRule.EntryPop(gameId, ReliefWindowData.AccountJQ(), PopInfo(),
                IsTodayEnterPopUp(), IsTodayEnterPopUp24h());

            if (tab == 0)
            {
                return;
            }

            // A refused open stamps nothing, so the next entry tries again.
            if (!ShowRank(ReasonToBGame, tab))
            {
                return;
            }

            // Nothing is stamped when the window did not open, so the next entry tries again.
            if (stamp == RankPopRule.Stamp.Day)
            {
                SetTodayEnterPopUp();
            }
            else if (stamp == RankPopRule.Stamp.Day24h)
            {
                SetTodayEnterPopUp24h();
            }
        }

        private static void OnGetJackpot(double bet, long winJQ)
        {
            if (RankPopRule.JackpotPops(bet, winJQ, PopInfo()))
            {
                // 5 is the rank tab shown for a big win; a break uses it too.
                ShowRank(ReasonHitBigWin, 5);
            }
        }

        /// <summary>
        /// Open 140 through UIWindowManager.ShowWindow(name, act).
        /// The act sets the reason and the tab on the window.
        /// </summary>
        /// <returns>True when a window was opened.</returns>
        public static bool ShowRank(int reason, int rankType)
        {
            SessionInfo session = CloneApp.Session;
            // A missing session, a closed rank or a private domain stops the pop before any window
            // is looked up.
            if (session == null || !session.OpenGameJQRank || session.OpenPrivateDomain)
            {
                return false;
            }

            WindowSystem host = WindowSystem.Current;
            if (host == null)
            {
                return false;
            }

            // A rank already on screen is not opened again, and nothing is counted.
            if (host.UI.IsActiveWindow("UISlotWinRankWindow"))
            {
                return false;
            }

            if (host.UI.ShowWindow("UISlotWinRankWindow", w =>
            {
                var window = (w.View as WindowHost)?.GetComponent<UISlotWinRankWindow>();
                if (window == null)
                {
                    return;
                }

                window.SetOpenReason(reason);
                window.SetOpenRankType(rankType);
            }) == null)
            {
                return false;
            }

            // PopCount and LastPop change only when a window actually opened.
            PopCount++;
            LastPop = (reason, rankType, Time.frameCount);
            CloneApp.Note($"RankPopUper: 140 opened, reason {reason}, tab {rankType}");
            return true;
        }

        /// <summary>
        /// The account went broke: starts the state over.
        /// </summary>
        public static void OnBroke(long jq)
        {
            // Going broke clears the no-relief and recharge bits: 1 means broke only.
            sState = 1;
        }

        /// <summary>
        /// No relief was given.
        /// </summary>
        public static void OnNoRelief()
        {
            // Keeps the broke bit and adds 2; 3 means broke with no relief.
            sState = (sState & 3) | 2;
        }

        /// <summary>
        /// A recharge succeeded.
        /// </summary>
        public static void OnCZSuccess()
        {
            // Adds the recharge bit. From 3 this gives 7, which stops OnCloseShop from matching.
            sState = (sState & 7) | 4;
        }

        /// <summary>
        /// Shop closed in a battle while broke, without relief and without a recharge:
        /// the rank is put up.
        /// </summary>
        public static void OnCloseShop(int gameId, bool isBattle)
        {
            // Only exactly 3 pops the rank: broke, no relief and no recharge since going broke.
            if (sState == 3 && isBattle && gameId != 0 && !RankPopRule.IsAGameFun(gameId))
            {
                ShowRank(ReasonBreak, 5);
            }
        }
    }
}
