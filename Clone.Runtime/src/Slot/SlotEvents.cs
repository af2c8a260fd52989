using System;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of SlotEvents.cs: the cross-window notifications the titles and the
    /// Slot building block wire their reactions to.
    /// </summary>
    public static class SlotEvents
    {
        /// <summary>
        /// True while a recorded game is being replayed.
        /// </summary>
        public static bool IsReplay { get; set; }

        /// <summary>
        /// Raised with the bet and the coin win of a jackpot; never raised in replay.
        /// </summary>
        public static event Action<double, long> GetJackpot;
        public static event Action<int, int> GameSceneInitComplete;
        public static event Action SpinEnd;

        /// <summary>
        /// Raised at the end of a bet round, with the gold to use in place of the
        /// account's, if any.
        /// </summary>
        public static event Action<long?> BetRoundEnd;

        public static event Action ReplayEnd;
        public static event Action EnterFreeGame;

        /// <summary>
        /// Raises GetJackpot; bet defaults to winJQ / betJQ. Returns false in replay,
        /// where nothing is raised.
        /// </summary>
        public static bool OnGetJackpot(long winJQ, long betJQ, double? bet = null)
        {
            if (IsReplay)
            {
                return false;
            }

            // Without a bet given, the bet is winJQ / betJQ as a double; for example 5000 / 100
            // gives 50. A betJQ of 0 gives infinity or NaN rather than an exception.
            GetJackpot?.Invoke(bet ?? (double)winJQ / betJQ, winJQ);
            return true;
        }

        /// <summary>
        /// Raised when a game scene has finished its init.
        /// </summary>
        public static void OnGameSceneInitComplete(int gameId, int roomType)
        {
            GameSceneInitComplete?.Invoke(gameId, roomType);
        }

        public static void RaiseSpinEnd()
        {
            SpinEnd?.Invoke();
        }

        public static void OnEnterFreeGame()
        {
            EnterFreeGame?.Invoke();
        }

        public static void OnBetRoundEnd(long? overrideCurGold = null)
        {
            BetRoundEnd?.Invoke(overrideCurGold);
        }

        public static void RaiseReplayEnd()
        {
            ReplayEnd?.Invoke();
        }
    }
}
