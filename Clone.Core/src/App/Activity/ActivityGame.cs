/*
 * Activity type ids, the states an event's time window can be in, and a plain string store that
 * activity red-dot state is read from and written to.
 */
namespace Clone.Core.App.Activity
{
  public static class EActivityTypeId
  {
    public const int CONTINUOUS_ACTIVITY = 1;
    public const int WEEKLY_ACTIVITY     = 2;
  }

  public enum TimeEventState
  {
    None,
    InPeriod,
    OutPeriod,
    Expired,
    Before,
  }

  public interface IActivityRedDotStore
  {
    string Get();
    void Set(string value);
  }
}
