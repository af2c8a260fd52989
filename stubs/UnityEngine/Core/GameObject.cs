// Stand-in for the engine's GameObject (headless, draws nothing): a named node holding a transform and
// a list of components, with its own active flag and the derived active-in-hierarchy state.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum SendMessageOptions
{
  RequireReceiver = 0,
  DontRequireReceiver = 1,
}

public sealed class GameObject : Object
{
  internal readonly List<Component> mComponents = new List<Component>();
  internal Transform mTransform;
  internal bool mActiveSelf = true;
  // Prefab assets loaded by Resources never run messages and are not found by FindObjectsOfType.
  internal bool mIsAsset;
  // Scene handle; only meaningful on roots (children report their root's scene).
  internal int mScene;

  public GameObject() : this("GameObject") { }

  public GameObject(string name) : this(name, null) { }

  public GameObject(string name, params Type[] components)
  {
    this.name = name ?? "GameObject";
    mIsAsset = Lifecycle.CreatingAssets;
    mScene = Scenes.TargetHandle;
    bool rect = false;
    if (components != null)
      foreach (var t in components)
        if (t == typeof(RectTransform)) rect = true;
    mTransform = rect ? new RectTransform() : new Transform();
    mTransform.mGameObject = this;
    mComponents.Add(mTransform);
    Lifecycle.Register(this);
    if (components != null)
      foreach (var t in components)
        if (t != null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
  }

  public Transform transform => mTransform;

  /// <summary>
  /// Any int is stored here, where Unity logs an error for a layer outside 0 to 31 and keeps the
  /// old one.
  /// </summary>
  public int layer { get; set; }

  /// <summary>
  /// A tag that is not defined is stored here, unlike Unity, which throws when a tag not set up in
  /// the project is assigned.
  /// </summary>
  public string tag { get; set; } = "Untagged";

  public bool activeSelf => mActiveSelf;

  public bool activeInHierarchy
  {
    get
    {
      if (mIsAsset || mDestroyed) return false;
      for (var t = mTransform; t != null; t = t.mParent)
        if (!t.mGameObject.mActiveSelf) return false;
      return true;
    }
  }

  // Active flags up the chain, ignoring the asset flag (lookups on prefab assets behave like on live objects).
  internal bool ActiveChain
  {
    get
    {
      for (var t = mTransform; t != null; t = t.mParent)
        if (!t.mGameObject.mActiveSelf) return false;
      return true;
    }
  }

  public UnityEngine.SceneManagement.Scene scene =>
    Scenes.ByHandle(mTransform.root.gameObject.mScene);

  public void SetActive(bool value)
  {
    if (mActiveSelf == value) return;
    bool was = activeInHierarchy;
    mActiveSelf = value;
    bool now = activeInHierarchy;
    if (was != now) Lifecycle.HierarchyActiveChanged(this, now);
  }

  // ---- components ----

  public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

  public Component AddComponent(Type componentType) => Lifecycle.AddComponent(this, componentType);

  public T GetComponent<T>()
  {
    foreach (var c in mComponents)
      if (c is T t) return t;
    return default;
  }

  public Component GetComponent(Type type)
  {
    foreach (var c in mComponents)
      if (type.IsInstanceOfType(c)) return c;
    return null;
  }

  public T[] GetComponents<T>()
  {
    var list = new List<T>();
    foreach (var c in mComponents)
      if (c is T t) list.Add(t);
    return list.ToArray();
  }

  public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

  public T GetComponentInChildren<T>(bool includeInactive)
  {
    foreach (var go in Hierarchy.Walk(this, includeInactive))
      foreach (var c in go.mComponents)
        if (c is T t) return t;
    return default;
  }

  public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

  public T[] GetComponentsInChildren<T>(bool includeInactive)
  {
    var list = new List<T>();
    Hierarchy.Collect(this, includeInactive, list);
    return list.ToArray();
  }

  public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

  public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
  {
    results.Clear();
    Hierarchy.Collect(this, includeInactive, results);
  }

  public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

  public T GetComponentInParent<T>(bool includeInactive)
  {
    for (var tr = mTransform; tr != null; tr = tr.mParent)
    {
      var go = tr.mGameObject;
      if (!includeInactive && !go.ActiveChain) continue;
      foreach (var c in go.mComponents)
        if (c is T t) return t;
    }
    return default;
  }

  // ---- messages by name ----

  public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

  public void SendMessage(string methodName, object value) =>
    SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

  public void SendMessage(string methodName, object value, SendMessageOptions options)
  {
    bool received = false;
    foreach (var c in mComponents.ToArray())
    {
      if (c is not MonoBehaviour mb || mb.mDestroyed) continue;
      if (Messages.CallByName(mb, methodName, value)) received = true;
    }
    if (!received && options == SendMessageOptions.RequireReceiver)
      Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
  }
}

// Depth-first walks over a hierarchy, shared by the GetComponent(s)InChildren family.
internal static class Hierarchy
{
  public static IEnumerable<GameObject> Walk(GameObject root, bool includeInactive)
  {
    if (!includeInactive && !root.ActiveChain) yield break;
    var stack = new Stack<Transform>();
    stack.Push(root.transform);
    while (stack.Count > 0)
    {
      var t = stack.Pop();
      yield return t.mGameObject;
      for (int i = t.mChildren.Count - 1; i >= 0; i--)
      {
        var child = t.mChildren[i];
        if (includeInactive || child.mGameObject.mActiveSelf) stack.Push(child);
      }
    }
  }

  public static void Collect<T>(GameObject root, bool includeInactive, List<T> into)
  {
    foreach (var go in Walk(root, includeInactive))
      foreach (var c in go.mComponents)
        if (c is T t) into.Add(t);
  }
}
