/*
 * Marquee (spin text) surface: the server notice type codes, the display kinds, and the host and
 * language seams that a marquee builder queries for feature switches, game state, server time and
 * translated text.
 */
namespace Clone.Core.App.SpinText
{
  public static class ENoticeType
  {
    public const int Redeem             = 100;
    public const int BGameNotice        = 2000;
    public const int BigRich            = 10000;
    public const int MatchWinnerBroadcast = 10001;
    /// <summary>
    /// VIPEntryGame (1000) is smaller than the codes listed around it, so the list is not in
    /// numeric order.
    /// </summary>
    public const int VIPEntryGame       = 1000;
    public const int VIPEntryLobby      = 10003;
    public const int AMatchGameAward    = 10004;
    public const int PlayVIPBroadcast   = 11000;
    public const int OperatorMarquee    = 12000;
  }

  public enum SpinTextKind
  {
    /// <summary>
    /// Values are given explicitly from 0 to 5, so each kind's number stays fixed even if members
    /// are reordered.
    /// </summary>
    Base         = 0,
    BGame        = 1,
    Activity     = 2,
    AMatchGame   = 3,
    MatchWinner  = 4,
    Operator     = 5,
  }

  /// <summary>
  /// The host tells the builder which features are open and gives the server timestamp as a long.
  /// </summary>
  public interface ISpinTextHost
  {
    bool OpenRankMatch { get; }
    bool OpenVip       { get; }
    bool IsInBGame     { get; }
    bool IsKnownGameType(int gameType);
    long ServerTimestamp { get; }
  }

  public interface ISpinTextLang
  {
    string TransLate(string zhKey);
    string Format(string zhKey, params string[] args);
    string PropName(long propId);
  }
}
