namespace Clone.Core.App.Activity
{
  /// <summary>
  /// One row of the hall's activityData. Timestamps are unix seconds; the calendar keeps
  /// <see cref="State"/> up to date on each tick.
  /// </summary>
  public sealed class ActivityInfo
  {
    public int ActivityId;
    public string IconUrl;
    public int LinkRoomType;
    public int OrderValue;
    public string ActivityNameAr;
    /// <summary>One of <see cref="EActivityTypeId"/>.</summary>
    public int ActivityType;
    public long BeginTimestamp;
    public long EndTimestamp;

    /// <summary>The state at the calendar's last tick; None before the first.</summary>
    public TimeEventState State;

    public bool IsNowActive => State == TimeEventState.InPeriod;

    /// <summary>Whether the activity may still be entered (it is in its period).</summary>
    public bool CheckActivityState() => IsNowActive;

    /// <summary>Before the begin second, in period up to the end second (exclusive), expired
    /// after.</summary>
    public TimeEventState StateAt(long now)
    {
      if (now < BeginTimestamp) return TimeEventState.Before;
      if (now < EndTimestamp) return TimeEventState.InPeriod;
      return TimeEventState.Expired;
    }
  }
}
