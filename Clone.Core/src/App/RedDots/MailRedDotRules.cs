using System.Collections.Generic;

namespace Clone.Core.App.RedDots
{
  /// <summary>
  /// The mail window's red dots. Tab ids are the msgType values the window sends: 1 normal mail,
  /// 2 system mail (3, the social page, has no mail list).
  /// </summary>
  public static class MailRedDotRules
  {
    public const int NormalTab = 1;
    public const int SystemTab = 2;
    /// <summary>mail.awardStatus of a mail whose award is still to claim.</summary>
    public const int Unclaimed = 1;

    /// <summary>The tab to open on: normal mail when it has a dot, else system mail when that has
    /// one, else normal mail.</summary>
    public static int FirstTab(RedDotMgr mgr)
    {
      if (mgr == null || mgr.GetCount(RedDotNames.Mail, RedDotNames.MailNode.Mail) > 0) return NormalTab;
      if (mgr.GetCount(RedDotNames.Mail, RedDotNames.MailNode.SystemMail) > 0) return SystemTab;
      return NormalTab;
    }

    /// <summary>A tab's dot stays lit while any of its mails has an unclaimed award.</summary>
    public static void Check(RedDotMgr mgr, int type, IList<int> statuses)
    {
      string node = type == NormalTab ? RedDotNames.MailNode.Mail
        : type == SystemTab ? RedDotNames.MailNode.SystemMail
        : null;
      if (mgr == null || node == null) return;
      bool any = false;
      if (statuses != null)
      {
        foreach (int s in statuses)
        {
          if (s == Unclaimed)
          {
            any = true;
            break;
          }
        }
      }
      mgr.SetCount(RedDotNames.Mail, node, any ? 1 : 0);
    }
  }
}
