/*
 * Redeem constants: exchange kinds, record states, the operator ids a request goes to, the
 * precondition verdict checked before redeeming, and the style a record row is drawn with.
 */
namespace Clone.Core.App.Redeem
{
  public static class RedeemExchangeType
  {
    public const int JQ = 0;
    public const int PhoneFee = 1;
    public const int XJ = 2;
  }

  public static class RedeemRecordState
  {
    /// <summary>
    /// Invalid (-1) sits below Preparing, and there is no state 5, so Delivered is 6. Code that
    /// loops over states or uses them as array indexes must allow for the gap.
    /// </summary>
    public const int Invalid = -1;
    public const int Preparing = 0;
    public const int Handling = 1;
    public const int Succeed = 2;
    public const int Failed = 3;
    public const int Canceled = 4;
    public const int Delivered = 6;
  }

  public static class RedeemOperator
  {
    public const int Vodafone = 28;
    public const int Orange = 29;
    public const int Etisalat = 30;
    public const int VodafoneXJ = 31;
    public const int OrangeXJ = 32;
    public const int EtisalatXJ = 33;
    public const int Fawry = 34;
    public const int WE = 35;
    /// <summary>
    /// The operator ids jump from 35 to 56, so they cannot be read as a dense range.
    /// </summary>
    public const int ASIACELL = 56;
    public const int ZAIN = 57;
    public const int KOREK = 58;
  }

  public enum RedeemPrecondition
  {
    Ok,
    NotOpen,
    TicketsShort,
    NeedBind,
    BelowMinControl,
  }

  /// <summary>
  /// Pairs a record state with its text key and three display flags, so one lookup gives everything
  /// a row needs.
  /// </summary>
  public struct RedeemRecordStyle
  {
    public int State;
    public string TextKey;
    public bool Red;
    public bool OkIcon;
    public bool ErrorIcon;
  }
}
