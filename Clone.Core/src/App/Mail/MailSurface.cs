/*
 * Mail constants: the server's mail type codes, the icon kinds a mail can be drawn with, and an
 * icon pick that pairs a kind with a scale.
 */
namespace Clone.Core.App.Mail
{
  public static class EMailMsgType
  {
    public const int SystemMail            = 1000;
    public const int CZMail                = 1001;
    public const int BindMail              = 1002;
    public const int InviteMail            = 1003;
    public const int PhoneCardMail         = 1004;
    public const int ThirdBindMail         = 1005;
    /// <summary>
    /// Code 1006 has no constant, so the type codes are not contiguous.
    /// </summary>
    public const int BanMain               = 1007;
    public const int FootballAwardMail     = 1008;
    public const int RankAwardMail         = 1009;
    public const int QuestionMail          = 1010;
    public const int PartnerMail           = 1011;
    public const int GoldTranMail          = 1012;
    public const int QuickMatchNormalMail  = 1013;
    public const int AllMail               = 1014;
    public const int FootballRefundMail    = 1015;
    public const int QuickMatchChampionMail = 1016;
    public const int GiftMail              = 1017;
    public const int AMatchMail            = 1018;

    /// <summary>
    /// FirstCode equals SystemMail (1000), and LastCode, 1019, is one past AMatchMail (1018). A
    /// range test therefore reads FirstCode &lt;= code &lt; LastCode, and 1006 falls inside that
    /// range with no named type.
    /// </summary>
    public const int FirstCode             = SystemMail;
    public const int LastCode              = 1019;
  }

  public enum MailIconKind
  {
    SystemMailWithAward,
    SystemMailWithoutAward,
    CZGold,
    CZDiamond,
    Invite,
    PhoneCard,
    GoldTran,
    RankMatch,
    Football,
    Question,
    QuickMatchRank,
    QuickMatchChampion,
    AMatch,
    Gift,
    Partner,
    Notice,
    UnreadNotice,
  }

  public struct MailIconPick
  {
    public MailIconKind Kind;
    /// <summary>
    /// Scale is a float that is returned with the kind, so each pick carries its own icon size.
    /// </summary>
    public float Scale;
  }
}
