namespace Clone.Core.App.RedDots
{
  /// <summary>
  /// Puts the hall's redDotData flags on the lobby trees: a set flag is a count of 1, a clear one 0.
  /// </summary>
  public static class LobbyRedDotData
  {
    public static void Refresh(RedDotMgr mgr, HallRedDots dots)
    {
      if (mgr == null) return;
      mgr.SetCount(RedDotNames.Welfare, RedDotNames.WelfareNode.Sign, dots.WeekSign ? 1 : 0);
      mgr.SetCount(RedDotNames.Mail, RedDotNames.MailNode.Mail, dots.MailNormal ? 1 : 0);
      // Manager mail is the system-mail tab.
      mgr.SetCount(RedDotNames.Mail, RedDotNames.MailNode.SystemMail, dots.MailManager ? 1 : 0);
      mgr.SetCount(RedDotNames.SupremeGift, RedDotNames.SupremeGiftNode.EntryRed, dots.SupremeGiftAward ? 1 : 0);
      mgr.SetCount(RedDotNames.Activity, RedDotNames.ActivityNode.Ramadan, dots.RamadanTask ? 1 : 0);
    }
  }
}
