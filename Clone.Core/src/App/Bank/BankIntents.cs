/*
 * Bank constants: the string that says whether a password flow sets or recovers the password, and
 * the verdict of checking an entered amount.
 */
namespace Clone.Core.App.Bank
{
  public static class BankPwdUseType
  {
    public const string Set = "Set";
    public const string Forget = "Forget";
  }

  public enum JudgeJqResult
  {
    Ok,
    InvalidInput,
    NotEnoughGold,
  }
}
