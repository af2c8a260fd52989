// Stand-in for the engine's UnityEvent/UnityAction (headless, draws nothing): a list of listeners that
// Invoke calls in the order they were added. Only listeners added from code exist (no inspector calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

public abstract class UnityEventBase { }

public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
{
  protected readonly List<TAction> mListeners = new List<TAction>();

  public void AddListener(TAction call)
  {
    if (call != null) mListeners.Add(call);
  }

  /// <summary>Removes every registration of this listener (matched by target and method).</summary>
  public void RemoveListener(TAction call)
  {
    if (call != null) mListeners.RemoveAll(l => l.Equals(call));
  }

  public void RemoveAllListeners() => mListeners.Clear();

  protected TAction[] Snapshot() => mListeners.ToArray();
}

[Serializable]
public class UnityEvent : UnityEventBase<UnityAction>
{
  public void Invoke()
  {
    foreach (var l in Snapshot()) l();
  }
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
{
  public void Invoke(T0 arg0)
  {
    foreach (var l in Snapshot()) l(arg0);
  }
}

[Serializable]
public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
{
  public void Invoke(T0 arg0, T1 arg1)
  {
    foreach (var l in Snapshot()) l(arg0, arg1);
  }
}
