using System;
using Clone.Core.Net;
using Clone.Core.Slot;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of SlotFlowUtil.LowGoldFlow.NeedMoreGold: the not-enough-gold branch the
    /// bet button takes when the wallet cannot cover the bet.
    ///
    /// This branch only ever stops play: it tips, offers relief or points to the shop.
    /// </summary>
    public static class NeedMoreGoldFlow
    {
        public const string SafeGoldKey = "金币不足，保险柜内有可有用金币，请前往大厅领取";

        /// <summary>
        /// Forced need passed to the next decision; cleared by ResetForNewGame.
        /// </summary>
        public static long ForceJq { get; set; }

        /// <summary>The last answer, for the 069 log.</summary>
        public static NeedMoreGoldResult LastResult { get; private set; }

        /// <summary>How many times the bet button has come through here, refused or not.</summary>
        public static int Calls { get; private set; }

        /// <summary>
        /// The forced need is good for one game only: carrying it over would let a later
        /// ordinary spin inherit it.
        /// </summary>
        public static void ResetForNewGame()
        {
            // Any value other than 0 is passed to NeedMoreGoldRule.Decide on every later call
            // until this runs.
            ForceJq = 0;
        }

        /// <param name="onlyShowShop">Passed through to NeedMoreGoldRule.Decide.</param>
        /// <param name="overrideCurGold">
        /// Gold to decide with in place of the account's; null when there is none.
        /// </param>
        public static void NeedMoreGold(bool onlyShowShop, long needJQ, long? overrideCurGold = null)
        {
            // Calls counts every attempt, including those that end in a toast or in nothing at
            // all.
            Calls++;

            long jq = AccountJq();
            long safeJq = AccountSafeJq();
            var result = NeedMoreGoldRule.Decide(onlyShowShop, needJQ, overrideCurGold, jq, safeJq,
                ReliefChecker.Info, ForceJq);
            // LastResult is stored before the switch, because OnNoRelief reads it back from inside
            // ReliefChecker.Apply.
            LastResult = result;
            CloneApp.Note($"NeedMoreGold(onlyShowShop {onlyShowShop}, need {needJQ}, " +
                          $"override {(overrideCurGold.HasValue ? overrideCurGold.Value.ToString() : "nil")}): " +
                          $"JQ {jq}, safe {safeJq}, force {ForceJq} -> {result}");

            switch (result.Step)
            {
                case NeedMoreGoldStep.FirstGiftShop:
                    ReliefChecker.DefaultNoRelief();
                    break;

                case NeedMoreGoldStep.SafeGoldTip:
                    // Gold is waiting in the safe box: point the player to it.
                    Toast.Show(Runtime.Windows.Lang.Tr(SafeGoldKey));
                    break;

                default:
                    ReliefChecker.Apply(result.Relief, OnNoRelief);
                    break;
            }
        }

        /// <summary>The account's coin wallet: the game's JQ in a game, else Wallet.Gold through the view.</summary>
        public static Func<long> AccountJq = () => Olympus.ZeusGame.Current != null
            ? Olympus.ZeusGame.Current.JQ
            : CloneApp.WalletView.Gold;

        /// <summary>
        /// The 保险柜 balance (Wallet.SafeGold through the view).
        /// </summary>
        public static Func<long> AccountSafeJq = () => CloneApp.WalletView.SafeGold;

        /// <summary>
        /// Reached when no relief was given: raises Broke and NoRelief and opens the
        /// first-gift shop, as the last result says.
        /// </summary>
        private static void OnNoRelief(bool toMuchJq, bool noTimes)
        {
            if (LastResult == null)
            {
                return;
            }

            // With a tip to show, DefaultNoRelief only logs and leaves the toast out.
            string precedingTip = LastResult.NotEnoughTip ? Runtime.Windows.Lang.Tr("当前金币不足") : null;

            if (LastResult.RaisesBrokeAndNoRelief)
            {
                // Broke is raised with null, not with a balance.
                Broke?.Invoke(null);
                NoRelief?.Invoke();
            }

            if (LastResult.OpensFirstGiftShop)
            {
                ReliefChecker.DefaultNoRelief(precedingTip);
            }
        }
        public static event Action<long?> Broke;

        /// <summary>
        /// Raised when no relief was given.
        /// </summary>
        public static event Action NoRelief;
    }
}
