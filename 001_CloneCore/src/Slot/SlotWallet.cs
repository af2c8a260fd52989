namespace Clone.Core.Slot
{
  public enum NeedMoreGoldStep { FirstGiftShop, SafeGoldTip, Relief, NoRelief }
  /// <summary>
  /// Paid is first, so a default ReliefClaimOutcome reads as Paid.
  /// </summary>
  public enum ReliefClaimOutcome { Paid, Refused, SyncFailed, TransportFailed }
}
