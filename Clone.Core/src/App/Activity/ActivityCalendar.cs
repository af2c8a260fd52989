using System;
using System.Collections.Generic;
using Clone.Core.Chat.Data;

namespace Clone.Core.App.Activity
{
  /// <summary>
  /// The activity calendar: the hall's activity rows, which of them are in their period now, the
  /// page order of the active ones, and which the player has not looked at yet (the red dots).
  /// A looked-at activity is remembered as "id:beginTimestamp" in the store's line, so a new period
  /// of the same activity lights its dot again. Red dots show only with the common privilege.
  /// </summary>
  public sealed class ActivityCalendar
  {
    private readonly IActivityRedDotStore mStore;
    private readonly Func<bool> mCommonPrivilege;
    private readonly List<ActivityInfo> mAll = new List<ActivityInfo>();
    private readonly List<int> mOrder = new List<int>();
    /// <summary>Read from the store on first use.</summary>
    private HashSet<string> mSeen;
    private bool mHasData;

    /// <summary>The set of active activities changed; pages and entries rebuild.</summary>
    public readonly LuaEvent RefreshActivityEvent = new LuaEvent();
    /// <summary>A red dot was set for the activity id; tabs select that id.</summary>
    public readonly LuaEvent<int?> RefreshRedDotEvent = new LuaEvent<int?>();
    /// <summary>A jump to the page index, as a click.</summary>
    public readonly LuaEvent<int, bool> SetPageEvent = new LuaEvent<int, bool>();
    /// <summary>An activity's state changed: id, new state, old state.</summary>
    public readonly LuaEvent<int, TimeEventState, TimeEventState> OnActiveChanged =
      new LuaEvent<int, TimeEventState, TimeEventState>();

    public ActivityCalendar(IActivityRedDotStore store, Func<bool> commonPrivilege)
    {
      mStore = store;
      mCommonPrivilege = commonPrivilege;
    }

    /// <summary>Ids of the active activities, highest orderValue first (ties by id).</summary>
    public IReadOnlyList<int> OrderList => mOrder;

    /// <summary>Whether activity data has arrived.</summary>
    public bool CheckData() => mHasData;

    /// <summary>Whether any activity is active now.</summary>
    public bool HasActivity() => mOrder.Count > 0;

    /// <summary>The row with that id, active or not; null when unknown.</summary>
    public ActivityInfo GetActivity(int id)
    {
      foreach (ActivityInfo a in mAll)
      {
        if (a.ActivityId == id) return a;
      }
      return null;
    }

    public bool IsActivityNowActive(int id) => GetActivity(id)?.IsNowActive ?? false;

    /// <summary>The page index of the id; 0 when it is not in the order list.</summary>
    public int GetActivityOrder(int id)
    {
      int i = mOrder.IndexOf(id);
      return i < 0 ? 0 : i;
    }

    /// <summary>Takes a new activityData list and works out each state at now.</summary>
    public void OnGet(List<ActivityInfo> list, long now)
    {
      var old = new Dictionary<int, TimeEventState>();
      foreach (ActivityInfo a in mAll) old[a.ActivityId] = a.State;
      mAll.Clear();
      if (list != null) mAll.AddRange(list);
      mHasData = true;

      var changes = new List<(int Id, TimeEventState New, TimeEventState Old)>();
      foreach (ActivityInfo a in mAll)
      {
        a.State = a.StateAt(now);
        old.TryGetValue(a.ActivityId, out TimeEventState was);
        if (a.State != was) changes.Add((a.ActivityId, a.State, was));
      }
      UpdateOrderList();
      foreach (var c in changes) OnActiveChanged.Invoke(c.Id, c.New, c.Old);
      RefreshActivityEvent.Invoke();
    }

    /// <summary>Moves every state to now; when one changed, rebuilds the order and tells the
    /// listeners.</summary>
    public void Tick(long now)
    {
      var changes = new List<(int Id, TimeEventState New, TimeEventState Old)>();
      foreach (ActivityInfo a in mAll)
      {
        TimeEventState s = a.StateAt(now);
        if (s == a.State) continue;
        changes.Add((a.ActivityId, s, a.State));
        a.State = s;
      }
      if (changes.Count == 0) return;
      UpdateOrderList();
      foreach (var c in changes) OnActiveChanged.Invoke(c.Id, c.New, c.Old);
      RefreshActivityEvent.Invoke();
    }

    /// <summary>Rebuilds the order list from the active rows.</summary>
    public void UpdateOrderList()
    {
      var active = new List<ActivityInfo>();
      foreach (ActivityInfo a in mAll)
      {
        if (a.IsNowActive) active.Add(a);
      }
      active.Sort((x, y) => x.OrderValue != y.OrderValue
        ? y.OrderValue.CompareTo(x.OrderValue)
        : x.ActivityId.CompareTo(y.ActivityId));
      mOrder.Clear();
      foreach (ActivityInfo a in active) mOrder.Add(a.ActivityId);
    }

    /// <summary>Whether the activity's dot is lit: active, not looked at in this period, and the
    /// player has the common privilege.</summary>
    public bool GetActivityRedDotStateById(int id)
    {
      ActivityInfo a = GetActivity(id);
      if (a == null || !a.IsNowActive) return false;
      if (mCommonPrivilege != null && !mCommonPrivilege()) return false;
      return !Seen.Contains(KeyOf(a));
    }

    /// <summary>Marks the activity looked at (its dot goes out and the store keeps it) and tells
    /// the tabs which activity is shown.</summary>
    public void SetRedDotState(int id)
    {
      ActivityInfo a = GetActivity(id);
      if (a != null && Seen.Add(KeyOf(a))) Save();
      RefreshRedDotEvent.Invoke(id);
    }

    /// <summary>Asks the window to show the activity's page, as a click.</summary>
    public void JumpToPagePage(int id) => SetPageEvent.Invoke(GetActivityOrder(id), true);

    /// <summary>Forgets every looked-at activity, in memory and in the store.</summary>
    public void ForgetRedDots()
    {
      mSeen = new HashSet<string>();
      mStore?.Set("");
    }

    private HashSet<string> Seen
    {
      get
      {
        if (mSeen == null)
        {
          mSeen = new HashSet<string>();
          string line = mStore?.Get() ?? "";
          foreach (string k in line.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
          {
            mSeen.Add(k);
          }
        }
        return mSeen;
      }
    }

    private static string KeyOf(ActivityInfo a) => a.ActivityId + ":" + a.BeginTimestamp;

    /// <summary>Writes the looked-at keys of the rows still listed; older ones drop out.</summary>
    private void Save()
    {
      var keep = new List<string>();
      foreach (ActivityInfo a in mAll)
      {
        string k = KeyOf(a);
        if (mSeen.Contains(k) && !keep.Contains(k)) keep.Add(k);
      }
      mStore?.Set(string.Join(",", keep));
    }
  }
}
