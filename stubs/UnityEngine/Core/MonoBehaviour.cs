// Stand-in for the engine's MonoBehaviour (headless, draws nothing). It declares no Awake/Start/Update
// itself: the message methods of a script are found by reflection (see Lifecycle.cs), so scripts may
// declare them private, protected virtual or override as they like.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
  // Message-cycle state, driven by Lifecycle.
  internal bool mAwoken;
  internal bool mEnableCalled;
  internal bool mStarted;
  internal bool mEnded;
  internal long mSeq;

  public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

  public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);

  public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

  public void StopAllCoroutines() => Coroutines.StopAll(this);

  /// <summary>Calls the method of that name on this script after <paramref name="time"/> seconds of scaled time.</summary>
  public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time);

  public void CancelInvoke() => Coroutines.CancelInvoke(this, null);

  public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);

  public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);
}
