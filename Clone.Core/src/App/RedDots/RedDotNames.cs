/*
 * String keys for the red-dot tree. Each top-level constant names one tree type, and each nested
 * class lists node names inside one tree. Node names repeat across trees (LobbyBtn appears in
 * four), so a node is known only by the pair of tree name and node name. Chat and Friend have tree
 * names here but no node class.
 */
namespace Clone.Core.App.RedDots
{
  public static class RedDotNames
  {
    /// <summary>
    /// The tree key is "EMailNodeType", while the node MailNode.Mail is the different string
    /// "Mail"; do not mix them up.
    /// </summary>
    public const string Mail       = "EMailNodeType";
    public const string Welfare    = "EWelfareDotTreeNodeType";
    public const string Activity   = "EActivityNodeType";
    public const string Calendar   = "ECalendarNodeType";
    public const string Bag        = "EBagDotTreeNodeType";
    public const string SupremeGift = "ESupremeGiftNodeType";
    public const string PlayVip    = "EPlayVipNodeType";
    public const string Chat       = "EChatTreeNodeType";
    public const string Friend     = "EFriendTreeNodeType";

    public static class MailNode
    {
      public const string LobbyBtn  = "LobbyBtn";
      public const string Mail      = "Mail";
      public const string SystemMail = "SystemMail";
      public const string Social    = "Social";
    }

    public static class SupremeGiftNode
    {
      public const string LobbyBtn  = "LobbyBtn";
      public const string DailyTurn = "DailyTurn";
      public const string OnceGift  = "OnceGift";
      public const string EntryRed  = "EntryRed";
    }

    public static class WelfareNode
    {
      public const string Sign = "Sign";
    }

    public static class CalendarNode
    {
      public const string LobbyEntry = "LobbyEntry";
    }

    public static class BagNode
    {
      public const string LobbyBtn = "LobbyBtn";
    }

    public static class ActivityNode
    {
      public const string LobbyNewLuna = "LobbyNewLuna";
      public const string Ramadan      = "Ramadan";
    }

    public static class PlayVipNode
    {
      public const string LobbyBtn   = "LobbyBtn";
      public const string DailyReward = "DailyReward";
      public const string LevelAward = "LevelAward";
    }
  }

  /// <summary>
  /// Five flags for the hall view, one for each red-dot source it shows. Each starts false, as in
  /// any default struct.
  /// </summary>
  public struct HallRedDots
  {
    public bool WeekSign;
    public bool MailNormal;
    public bool MailManager;
    public bool SupremeGiftAward;
    public bool RamadanTask;
  }
}
