// Stand-in for the engine's coroutine scheduler and yield instructions (headless, draws nothing).
// A coroutine runs to its first yield at once; then: null or any unknown value waits one frame,
// WaitForSeconds waits on scaled time, WaitForSecondsRealtime on unscaled time, WaitForEndOfFrame until
// after LateUpdate, a nested IEnumerator runs as a sub-coroutine, a Coroutine or AsyncOperation is
// waited for. Coroutines stop when their owner's object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
  internal readonly float mSeconds;

  public WaitForSeconds(float seconds) => mSeconds = seconds;
}

public class WaitForSecondsRealtime
{
  public float waitTime { get; set; }

  public WaitForSecondsRealtime(float time) => waitTime = time;
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

/// <summary>Handle of a running coroutine; yield it to wait for the coroutine to finish.</summary>
public sealed class Coroutine : YieldInstruction
{
  internal enum Wait { Frame, Scaled, Realtime, EndOfFrame, Routine, Operation }

  internal MonoBehaviour mOwner;
  internal IEnumerator mRoutine;
  internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
  internal bool mDone;
  internal Wait mWait;
  internal int mReadyFrame;
  internal double mWakeAt;
  internal Coroutine mWaitFor;
  internal AsyncOperation mWaitOp;

  internal Coroutine() { }
}

/// <summary>An operation that finishes on a later frame (scene loads); yield it or listen to completed.</summary>
public class AsyncOperation : YieldInstruction
{
  Action<AsyncOperation> mCompleted;

  public bool isDone { get; private set; }

  public float progress => isDone ? 1f : 0f;

  public bool allowSceneActivation { get; set; } = true;

  /// <summary>Raised once when done; a handler added after that is called at once.</summary>
  public event Action<AsyncOperation> completed
  {
    add
    {
      if (isDone) value?.Invoke(this);
      else mCompleted += value;
    }
    remove => mCompleted -= value;
  }

  internal void Finish()
  {
    if (isDone) return;
    isDone = true;
    var handlers = mCompleted;
    mCompleted = null;
    try
    {
      handlers?.Invoke(this);
    }
    catch (Exception e)
    {
      Debug.LogException(e);
    }
  }
}

internal static class Coroutines
{
  static readonly List<Coroutine> sAll = new List<Coroutine>();
  static readonly List<(MonoBehaviour owner, string name, float due)> sInvokes =
    new List<(MonoBehaviour, string, float)>();

  public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
  {
    if (routine == null)
    {
      Debug.LogError("StartCoroutine: routine is null");
      return null;
    }
    if (owner == null || !owner.gameObject.activeInHierarchy)
    {
      Debug.LogError("Coroutine couldn't be started because the game object '" +
        (ReferenceEquals(owner, null) ? "null" : owner.name) + "' is inactive!");
      return null;
    }
    var co = new Coroutine { mOwner = owner, mRoutine = routine };
    co.mStack.Push(routine);
    sAll.Add(co);
    Step(co);
    return co;
  }

  public static void Stop(Coroutine co)
  {
    if (co != null) co.mDone = true;
  }

  public static void Stop(MonoBehaviour owner, IEnumerator routine)
  {
    foreach (var co in sAll)
      if (co.mOwner == owner && co.mRoutine == routine) co.mDone = true;
  }

  public static void StopAll(MonoBehaviour owner)
  {
    foreach (var co in sAll)
      if (ReferenceEquals(co.mOwner, owner)) co.mDone = true;
  }

  // Runs the coroutine until it yields something to wait on, or ends.
  static void Step(Coroutine co)
  {
    while (!co.mDone)
    {
      var top = co.mStack.Peek();
      bool moved;
      try
      {
        moved = top.MoveNext();
      }
      catch (Exception e)
      {
        Debug.LogException(e);
        co.mDone = true;
        return;
      }
      if (co.mDone) return;
      if (!moved)
      {
        co.mStack.Pop();
        if (co.mStack.Count == 0)
        {
          co.mDone = true;
          ResumeWaiters(co);
          return;
        }
        continue;
      }
      var y = top.Current;
      co.mReadyFrame = Time.frameCount + 1;
      switch (y)
      {
        case IEnumerator nested:
          co.mStack.Push(nested);
          continue;
        case WaitForSeconds w:
          co.mWait = Coroutine.Wait.Scaled;
          co.mWakeAt = Time.time + w.mSeconds;
          return;
        case WaitForSecondsRealtime r:
          co.mWait = Coroutine.Wait.Realtime;
          co.mWakeAt = Time.realtimeSinceStartupAsDouble + r.waitTime;
          return;
        case WaitForEndOfFrame:
          co.mWait = Coroutine.Wait.EndOfFrame;
          co.mReadyFrame = EngineHost.InFrame ? Time.frameCount : Time.frameCount + 1;
          return;
        case Coroutine other:
          if (other.mDone) continue;
          co.mWait = Coroutine.Wait.Routine;
          co.mWaitFor = other;
          return;
        case AsyncOperation op:
          co.mWait = Coroutine.Wait.Operation;
          co.mWaitOp = op;
          return;
        default:
          co.mWait = Coroutine.Wait.Frame;
          return;
      }
    }
  }

  // A coroutine waiting on one that just finished goes on in the same frame.
  static void ResumeWaiters(Coroutine done)
  {
    foreach (var w in sAll.ToArray())
      if (!w.mDone && w.mWait == Coroutine.Wait.Routine && w.mWaitFor == done && w.mOwner != null &&
          w.mOwner.gameObject.activeInHierarchy)
      {
        w.mWaitFor = null;
        Step(w);
      }
  }

  static bool Ready(Coroutine co, bool endOfFrame)
  {
    if (Time.frameCount < co.mReadyFrame) return false;
    switch (co.mWait)
    {
      case Coroutine.Wait.EndOfFrame: return endOfFrame;
      case Coroutine.Wait.Scaled: return !endOfFrame && Time.time >= co.mWakeAt;
      case Coroutine.Wait.Realtime: return !endOfFrame && Time.realtimeSinceStartupAsDouble >= co.mWakeAt;
      case Coroutine.Wait.Routine: return !endOfFrame && (co.mWaitFor == null || co.mWaitFor.mDone);
      case Coroutine.Wait.Operation: return !endOfFrame && (co.mWaitOp == null || co.mWaitOp.isDone);
      default: return !endOfFrame;
    }
  }

  /// <summary>Resumes every coroutine whose wait is over (after Update, or at the end of the frame).</summary>
  public static void Resume(bool endOfFrame)
  {
    foreach (var co in sAll.ToArray())
    {
      if (co.mDone) continue;
      var owner = co.mOwner;
      if (owner == null || !owner.gameObject.activeInHierarchy)
      {
        co.mDone = true;
        continue;
      }
      if (Ready(co, endOfFrame)) Step(co);
    }
    sAll.RemoveAll(c => c.mDone);
  }

  // ---- Invoke by name ----

  public static void AddInvoke(MonoBehaviour owner, string name, float delay) =>
    sInvokes.Add((owner, name, Time.time + Math.Max(0f, delay)));

  public static void CancelInvoke(MonoBehaviour owner, string name) =>
    sInvokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));

  public static bool IsInvoking(MonoBehaviour owner, string name) =>
    sInvokes.Exists(e => ReferenceEquals(e.owner, owner) && e.name == name);

  public static void RunInvokes()
  {
    if (sInvokes.Count == 0) return;
    float now = Time.time;
    var due = sInvokes.FindAll(e => e.due <= now);
    sInvokes.RemoveAll(e => e.due <= now);
    foreach (var e in due)
    {
      if (e.owner == null) continue;
      if (!Messages.CallByName(e.owner, e.name, null))
        Debug.LogError("Invoke: " + e.owner.GetType().Name + " has no method " + e.name);
    }
  }
}
