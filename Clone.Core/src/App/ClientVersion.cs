/*
 * Compile-time client version numbers: the app and resource versions as ints, and two long version
 * numbers.
 */
namespace Clone.Core.App
{
  public static class ClientVersion
  {
    public const int App = 300;
    public const int Res = 1;
    public const long ProductionVersionNo = 19660801L;
    public const long OriginalVersionNo = 8126465L;
  }
}
