namespace Clone.Core.App.Engagement
{
  public enum DailyDayPay
  {
    // Paid whole.
    Full,
    // Only the leftover is paid.
    Remainder,
    // There is nothing to be paid at all.
    Nothing,
    // A claimable chest store.
    Chest,
  }
  /// <summary>
  /// Fill is first, so an unset PlayVipRingMove reads as Fill.
  /// </summary>
  public enum PlayVipRingMove
  {
    Fill,
    LevelUp,
    LevelDown,
  }
}
