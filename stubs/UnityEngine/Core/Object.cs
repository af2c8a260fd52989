// Stand-in for the engine's base object (headless, draws nothing): names, instance ids, the
// "destroyed object equals null" rule, Destroy/Instantiate/Find entry points.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum HideFlags
{
  None = 0,
  HideInHierarchy = 1,
  HideInInspector = 2,
  DontSaveInEditor = 4,
  NotEditable = 8,
  DontSaveInBuild = 16,
  DontUnloadUnusedAsset = 32,
  DontSave = 52,
  HideAndDontSave = 61,
}

public class Object
{
  static int sNextId;

  readonly int mId = ++sNextId;
  string mName = "";

  // Set once the object is gone; from then on it compares equal to null.
  internal bool mDestroyed;

  public HideFlags hideFlags { get; set; }

  public string name
  {
    get => GetName();
    set => SetName(value);
  }

  internal virtual string GetName() => mName;
  internal virtual void SetName(string value) => mName = value ?? "";

  public int GetInstanceID() => mId;

  public override int GetHashCode() => mId;

  // The same object, or null when this one is destroyed (two different objects never equal, so hash
  // sets and dictionaries keep working after a Destroy).
  public override bool Equals(object other)
  {
    if (other is Object o) return ReferenceEquals(this, o);
    return other == null && mDestroyed;
  }

  public override string ToString() => name + " (" + GetType().FullName + ")";

  static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;

  public static bool operator ==(Object x, Object y)
  {
    bool xn = IsNull(x), yn = IsNull(y);
    if (xn || yn) return xn && yn;
    return ReferenceEquals(x, y);
  }

  public static bool operator !=(Object x, Object y) => !(x == y);

  public static implicit operator bool(Object exists) => !IsNull(exists);

  // ---- destruction ----

  /// <summary>Destroys at the end of the current (or next) frame.</summary>
  public static void Destroy(Object obj) => Destroy(obj, 0f);

  public static void Destroy(Object obj, float t)
  {
    if (IsNull(obj)) return;
    Lifecycle.QueueDestroy(obj, t);
  }

  public static void DestroyImmediate(Object obj)
  {
    if (IsNull(obj)) return;
    Lifecycle.DestroyNow(obj);
  }

  public static void DontDestroyOnLoad(Object target)
  {
    if (IsNull(target)) return;
    GameObject go = target as GameObject ?? (target as Component)?.gameObject;
    if (go == null) return;
    go.transform.root.gameObject.mScene = Scenes.DontDestroyHandle;
  }

  // ---- cloning ----

  public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true);

  public static T Instantiate<T>(T original, Transform parent) where T : Object =>
    (T)Cloner.Clone(original, parent, false);

  public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
    (T)Cloner.Clone(original, parent, instantiateInWorldSpace);

  // ---- finding live objects ----

  public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

  public static T FindObjectOfType<T>(bool includeInactive) where T : Object
  {
    foreach (var o in Lifecycle.EnumerateLive(typeof(T), includeInactive)) return (T)o;
    return null;
  }

  public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

  public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
  {
    var list = new List<T>();
    foreach (var o in Lifecycle.EnumerateLive(typeof(T), includeInactive)) list.Add((T)o);
    return list.ToArray();
  }
}
