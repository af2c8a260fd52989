/*
 * Constants that pick how a gained prop is shown in an award display, plus the small-type id for
 * head frames.
 */
namespace Clone.Core.App.Props
{
  public static class EPropGetAwardShowType
  {
    public const int Currency = 0;
    public const int Consumables = 1;
    public const int Separate = 2;
  }

  public static class EPropSmallType
  {
    public const int HeadFrame = 2;
  }
}
