/*
 * Prop type ids for the currencies and for the remaining wallet balance.
 */
namespace Clone.Core.App.Numbers
{
  public static class EPropType
  {
    public const int Gold = 0;
    public const int Diamond = 1;
    public const int PhoneCard = 7000;
    public const int WalletRemaining = 7005;
  }
}
