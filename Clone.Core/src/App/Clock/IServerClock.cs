/*
 * Read-only view of a server-synchronised clock, where IsSynced tells callers whether the sync has
 * happened yet.
 */
namespace Clone.Core.App.Clock
{
  public interface IServerClock
  {
    bool IsSynced { get; }
    double Now    { get; }
  }
}
