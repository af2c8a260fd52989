/*
 * Types for giving gold: the kinds of gift, the account figures that a give check reads, and the
 * result enums of a full check and a quick check.
 */
using Clone.Core.App.Wallet;

namespace Clone.Core.App.GoldGive
{
  public static class GiveType
  {
    public const int Gold      = 0;
    public const int Diamond   = 1;
    public const int PhoneCard = 2;
  }

  public interface IGoldGiveAccount
  {
    long Jq { get; }
    long DayGiveGold { get; }
    int VipLevel { get; }
    long GoldGiveDayMaxOverride { get; }
    long TotalJQForGive { get; }
  }

  public enum GoldGiveCheck
  {
    Ok,
    DayLimit,
    NotEnoughGold,
    SafeGoldTip,
  }

  public struct GoldGiveCheckResult
  {
    public GoldGiveCheck Check;
    /// <summary>
    /// NeedJq travels with the verdict so a caller can show the amount involved without working it
    /// out again.
    /// </summary>
    public long NeedJq;
  }

  public enum GoldGiveQuick
  {
    Ok,
    OverDayLimit,
    SafeGoldTip,
    NotEnoughGold,
  }
}
