// Stand-in for the engine's Component and Behaviour (headless, draws nothing): a component belongs to
// one GameObject and forwards lookups to it; a Behaviour can be enabled and disabled.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
  internal GameObject mGameObject;

  public GameObject gameObject => mGameObject;

  public Transform transform => mGameObject?.mTransform;

  public string tag
  {
    get => mGameObject.tag;
    set => mGameObject.tag = value;
  }

  internal override string GetName() => mGameObject != null ? mGameObject.name : base.GetName();

  internal override void SetName(string value)
  {
    if (mGameObject != null) mGameObject.name = value;
    else base.SetName(value);
  }

  public T GetComponent<T>() => mGameObject.GetComponent<T>();

  public Component GetComponent(Type type) => mGameObject.GetComponent(type);

  public T[] GetComponents<T>() => mGameObject.GetComponents<T>();

  public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>(false);

  public T GetComponentInChildren<T>(bool includeInactive) => mGameObject.GetComponentInChildren<T>(includeInactive);

  public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);

  public T[] GetComponentsInChildren<T>(bool includeInactive) => mGameObject.GetComponentsInChildren<T>(includeInactive);

  public void GetComponentsInChildren<T>(List<T> results) => mGameObject.GetComponentsInChildren(false, results);

  public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) =>
    mGameObject.GetComponentsInChildren(includeInactive, results);

  public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>(false);

  public T GetComponentInParent<T>(bool includeInactive) => mGameObject.GetComponentInParent<T>(includeInactive);

  public void SendMessage(string methodName, object value, SendMessageOptions options) =>
    mGameObject.SendMessage(methodName, value, options);
}

public class Behaviour : Component
{
  internal bool mEnabled = true;

  public bool enabled
  {
    get => mEnabled;
    set
    {
      if (mEnabled == value) return;
      mEnabled = value;
      if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
    }
  }

  public bool isActiveAndEnabled => mEnabled && !mDestroyed && mGameObject != null && mGameObject.activeInHierarchy;
}
