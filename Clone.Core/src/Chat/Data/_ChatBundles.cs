/*
 * Chat window constants: the starting tab, the window channel ids, the win tiers for game
 * broadcasts, and the ways a friend window is used.
 */
namespace Clone.Core.Chat.Data
{
  public enum ChatStartTab { World, Friend, Stranger }

  public static class EWindowChatChannel
  {
    public const int Invalid = 0;
    public const int Private = 1;
    public const int Friend = 2;
    /// <summary>
    /// These window channel ids differ from the wire enum Chat_EChatChannel, where World is 1 and
    /// not 3. Map between them rather than casting.
    /// </summary>
    public const int World = 3;
    public const int Room = 4;
  }

  public static class ECommonBGameWinType
  {
    public const int Normal = 0;
    public const int Big = 1;
    public const int Super = 2;
    public const int Mega = 3;
    public const int Lucky = 4;
    public const int Epic = 5;
  }

  public static class EFriendWindowUseType
  {
    public const int Normal = 1;
    public const int Invite = 2;
    public const int Share = 3;
  }
}
