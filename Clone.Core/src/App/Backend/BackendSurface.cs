/*
 * Backend surface: one synchronous Send per HTTP request, the server return codes the app branches
 * on, login type ids, and the fixed ids for the Olympus game.
 */
namespace Clone.Core.App.Backend
{
  public interface IHttpBackend
  {
    HttpResponse Send(HttpRequest request);
  }

  public static class ServerReturnCode
  {
    public const int Success = 0;

    /// <summary>
    /// The mock codes sit together from -9001 to -9099, apart from the real server codes, which
    /// here lie between -1003 and -1049.
    /// </summary>
    public const int MockWrongPassword   = -9001;
    public const int MockAccountExists   = -9002;
    public const int MockAccountNotFound = -9003;
    public const int MockReliefUnavailable = -9004;
    public const int MockEndpointNotImplemented = -9099;

    public const int UserTokenError = -1003;
    public const int AppVersionError = -1009;
    public const int GameLoginNotDone = -1011;
    public const int SignError      = -1012;
    public const int UserIsBan      = -1044;
    public const int AutoLoginTokenInvalid = -1049;
  }

  public static class LoginType
  {
    public const int Other = 0;
    public const int Fb = 1;
    public const int Google = 2;
    public const int PhoneNum = 3;
    public const int Account = 4;
    public const int Apple = 5;
    public const int Hm = 6;
  }

  public static class GameCatalog
  {
    public static class Olympus
    {
      /// <summary>
      /// GameId, GameMode and RoomType share the value 2101, while DlcId is 101.
      /// </summary>
      public const int GameId = 2101;
      public const int GameMode = 2101;
      public const int DlcId = 101;
      public const int RoomType = 2101;
    }
  }
}
