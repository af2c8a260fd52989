/*
 * Lobby flow constants: deep-link kinds, four scene flags used when handling friend-room joins,
 * and the outcome that picks which robot chat line is sent.
 */
namespace Clone.Core.App.Lobby
{
  public static class EDeepLinkType
  {
    public const int JOIN_ROOM = 1;
    public const int AF_DEEP_LINK = 2;
    public const int JOIN_RTC_ROOM = 3;
  }

  public struct FrdRoomSceneState
  {
    public bool IsInLogin;
    public bool LastSceneEmpty;
    public bool IsInGame;
    public bool IsInLobby;
  }

  public enum RobotChatSend
  {
    None,
    Lose,
    Win,
  }
}
