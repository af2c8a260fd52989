/*
 * How a chat wire field is read: as a base value, an enum or a custom type.
 */
namespace Clone.Core.Chat.Wire
{
  public enum ChatFieldKind
  {
    Base,
    Enum,
    Custom,
  }
}
