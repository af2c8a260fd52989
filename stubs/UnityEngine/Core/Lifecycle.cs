// Stand-in for the engine's player loop (headless, draws nothing): the registry of live objects,
// AddComponent with [RequireComponent], the message cycle (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationPause) found by reflection, ordered by
// [DefaultExecutionOrder], and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

// The message methods of one script type, found by walking its base chain (the most-derived wins).
internal sealed class MessageTable
{
  public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause;
  public int Order;
}

internal static class Messages
{
  const BindingFlags Declared =
    BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

  static readonly Dictionary<Type, MessageTable> sTables = new Dictionary<Type, MessageTable>();

  public static MessageTable For(Type type)
  {
    if (sTables.TryGetValue(type, out var table)) return table;
    table = new MessageTable
    {
      Awake = Find(type, "Awake", 0),
      OnEnable = Find(type, "OnEnable", 0),
      Start = Find(type, "Start", 0),
      Update = Find(type, "Update", 0),
      LateUpdate = Find(type, "LateUpdate", 0),
      FixedUpdate = Find(type, "FixedUpdate", 0),
      OnDisable = Find(type, "OnDisable", 0),
      OnDestroy = Find(type, "OnDestroy", 0),
      OnApplicationPause = Find(type, "OnApplicationPause", 1),
    };
    var order = type.GetCustomAttribute<DefaultExecutionOrder>(true);
    table.Order = order != null ? order.order : 0;
    sTables[type] = table;
    return table;
  }

  // Walks from the script's own type up to (not including) MonoBehaviour.
  static MethodInfo Find(Type type, string name, int paramCount)
  {
    for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
      foreach (var m in t.GetMethods(Declared))
        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
          return m;
    return null;
  }

  /// <summary>Calls a message; an exception is logged and swallowed so the frame goes on.</summary>
  public static object Call(MonoBehaviour target, MethodInfo method, object arg = null)
  {
    if (method == null) return null;
    try
    {
      return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
    }
    catch (TargetInvocationException e)
    {
      Debug.LogException(e.InnerException ?? e);
    }
    catch (Exception e)
    {
      Debug.LogException(e);
    }
    return null;
  }

  /// <summary>Invoke/SendMessage: the method of that name taking no argument or one.</summary>
  public static bool CallByName(MonoBehaviour target, string name, object value)
  {
    MethodInfo zero = null, one = null;
    for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
    {
      foreach (var m in t.GetMethods(Declared))
      {
        if (m.Name != name || m.IsGenericMethodDefinition) continue;
        int n = m.GetParameters().Length;
        if (n == 1 && one == null) one = m;
        if (n == 0 && zero == null) zero = m;
      }
      if (zero != null || one != null) break;
    }
    var method = value != null && one != null ? one : zero ?? one;
    if (method == null) return false;
    Call(target, method, value);
    return true;
  }
}

internal static class Lifecycle
{
  // Every GameObject that is not an asset and not destroyed, in creation order.
  static readonly List<GameObject> sObjects = new List<GameObject>();
  // Scripts that have been woken (Awake called) and not destroyed.
  static readonly List<MonoBehaviour> sLive = new List<MonoBehaviour>();
  static bool sLiveDirty;
  static long sSeq;

  static readonly List<(Object obj, float due)> sDestroyQueue = new List<(Object, float)>();

  // While held (scene build, Instantiate), Awake/OnEnable wait until the hold is released.
  static int sHold;
  static readonly List<MonoBehaviour> sHeld = new List<MonoBehaviour>();

  static int sCreatingAssets;

  public static bool CreatingAssets => sCreatingAssets > 0;
  public static void BeginAssets() => sCreatingAssets++;
  public static void EndAssets() => sCreatingAssets--;

  public static void Register(GameObject go)
  {
    if (!go.mIsAsset) sObjects.Add(go);
  }

  // ---- hold / release ----

  public static void BeginHold() => sHold++;

  public static void EndHold()
  {
    if (--sHold > 0) return;
    var batch = new List<MonoBehaviour>(sHeld);
    sHeld.Clear();
    Wake(batch);
  }

  // Awake then OnEnable for each script, in [DefaultExecutionOrder] order (stable otherwise).
  static void Wake(List<MonoBehaviour> batch)
  {
    var ordered = new List<(int order, int index, MonoBehaviour mb)>();
    for (int i = 0; i < batch.Count; i++) ordered.Add((Messages.For(batch[i].GetType()).Order, i, batch[i]));
    ordered.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.index.CompareTo(b.index));
    foreach (var e in ordered) WakeOne(e.mb);
  }

  static void WakeOne(MonoBehaviour mb)
  {
    if (mb.mDestroyed || mb.mEnded || mb.mGameObject == null || !mb.mGameObject.activeInHierarchy) return;
    var table = Messages.For(mb.GetType());
    if (!mb.mAwoken)
    {
      mb.mAwoken = true;
      sLive.Add(mb);
      sLiveDirty = true;
      Messages.Call(mb, table.Awake);
    }
    if (mb.mEnabled && !mb.mEnableCalled && !mb.mDestroyed && mb.mGameObject.activeInHierarchy)
    {
      mb.mEnableCalled = true;
      Messages.Call(mb, table.OnEnable);
    }
  }

  static void Disable(MonoBehaviour mb)
  {
    if (!mb.mEnableCalled || mb.mEnded) return;
    mb.mEnableCalled = false;
    Messages.Call(mb, Messages.For(mb.GetType()).OnDisable);
  }

  // ---- components ----

  public static Component AddComponent(GameObject go, Type type)
  {
    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
    {
      Debug.LogError("AddComponent: cannot add " + type + " to " + go.name);
      return null;
    }
    if (type == typeof(RectTransform)) return EnsureRect(go);
    if (typeof(Transform).IsAssignableFrom(type)) return go.transform;

    foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
      foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
      {
        if (r == null) continue;
        if (r == typeof(RectTransform)) EnsureRect(go);
        else if (go.GetComponent(r) == null)
        {
          if (r.IsAbstract || r.IsInterface)
            Debug.LogWarning(type.Name + " requires a " + r.Name + " on " + go.name);
          else AddComponent(go, r);
        }
      }

    return Attach(go, type);
  }

  /// <summary>
  /// What the engine's serializer gives a new script: a serialized field (public or [SerializeField])
  /// left null becomes an empty array, an empty list, "" or a new instance of its [Serializable] class.
  /// </summary>
  static void SerializedDefaults(object o)
  {
    for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
      foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
      {
        if (f.IsInitOnly || f.IsLiteral || f.GetValue(o) != null) continue;
        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
        Type ft = f.FieldType;
        if (ft == typeof(string)) f.SetValue(o, "");
        else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
        else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                 && ft.GetCustomAttribute<SerializableAttribute>(false) != null && ft.GetConstructor(Type.EmptyTypes) != null)
          f.SetValue(o, Activator.CreateInstance(ft));
      }
  }

  /// <summary>Makes the component and puts it on the object; a script is woken if the object is live and active.</summary>
  public static Component Attach(GameObject go, Type type)
  {
    var c = (Component)Activator.CreateInstance(type, true);
    if (c is MonoBehaviour) SerializedDefaults(c);
    c.mGameObject = go;
    go.mComponents.Add(c);
    if (c is MonoBehaviour mb)
    {
      mb.mSeq = ++sSeq;
      if (go.mIsAsset) { }
      else if (sHold > 0) sHeld.Add(mb);
      else if (go.activeInHierarchy) WakeOne(mb);
    }
    return c;
  }

  /// <summary>Swaps a plain Transform for a RectTransform in place (UI components need one).</summary>
  public static RectTransform EnsureRect(GameObject go)
  {
    if (go.mTransform is RectTransform rt) return rt;
    var old = go.mTransform;
    rt = new RectTransform();
    rt.CopyPlaceFrom(old);
    rt.SetLocalPosition(old.mLocalPosition);
    go.mComponents[go.mComponents.IndexOf(old)] = rt;
    go.mTransform = rt;
    old.mDestroyed = true;
    return rt;
  }

  // ---- activity ----

  static List<MonoBehaviour> ScriptsIn(GameObject root, bool activeOnly)
  {
    var list = new List<MonoBehaviour>();
    foreach (var go in Hierarchy.Walk(root, !activeOnly))
      foreach (var c in go.mComponents)
        if (c is MonoBehaviour mb && !mb.mDestroyed) list.Add(mb);
    return list;
  }

  public static void HierarchyActiveChanged(GameObject go, bool nowActive)
  {
    if (nowActive)
    {
      var batch = ScriptsIn(go, true);
      if (sHold > 0) sHeld.AddRange(batch);
      else Wake(batch);
      return;
    }
    foreach (var mb in ScriptsIn(go, false))
    {
      Coroutines.StopAll(mb);
      Disable(mb);
    }
  }

  public static void EnabledChanged(MonoBehaviour mb)
  {
    if (!mb.mAwoken || mb.mDestroyed || !mb.mGameObject.activeInHierarchy) return;
    if (mb.mEnabled) WakeOne(mb);
    else Disable(mb);
  }

  // ---- destroy ----

  public static void QueueDestroy(Object obj, float delay)
  {
    float due = delay > 0 ? Time.time + delay : float.NegativeInfinity;
    foreach (var e in sDestroyQueue)
      if (ReferenceEquals(e.obj, obj) && e.due <= due) return;
    sDestroyQueue.Add((obj, due));
  }

  public static void ProcessDestroys()
  {
    if (sDestroyQueue.Count == 0) return;
    var now = Time.time;
    var due = sDestroyQueue.FindAll(e => e.due <= now);
    sDestroyQueue.RemoveAll(e => e.due <= now);
    foreach (var e in due) DestroyNow(e.obj);
  }

  public static void DestroyNow(Object obj)
  {
    if (obj == null) return;
    switch (obj)
    {
      case GameObject go:
        DestroyGameObject(go);
        break;
      case Transform t:
        Debug.LogError("Destroying the Transform of " + t.name + " is not allowed; destroy the GameObject.");
        break;
      case Component c:
        DestroyComponent(c);
        break;
      default:
        obj.mDestroyed = true;
        break;
    }
  }

  static void DestroyGameObject(GameObject go)
  {
    if (go.activeInHierarchy)
      foreach (var mb in ScriptsIn(go, true)) Disable(mb);
    var all = new List<GameObject>(Hierarchy.Walk(go, true));
    foreach (var g in all)
      foreach (var c in g.mComponents.ToArray())
        if (c is MonoBehaviour mb) EndScript(mb);
    go.mTransform.mParent?.mChildren.Remove(go.mTransform);
    go.mTransform.mParent = null;
    foreach (var g in all)
    {
      foreach (var c in g.mComponents) c.mDestroyed = true;
      g.mDestroyed = true;
      sObjects.Remove(g);
    }
  }

  static void DestroyComponent(Component c)
  {
    if (c.mDestroyed) return;
    if (c is MonoBehaviour mb)
    {
      Disable(mb);
      EndScript(mb);
    }
    c.mGameObject?.mComponents.Remove(c);
    c.mDestroyed = true;
  }

  static void EndScript(MonoBehaviour mb)
  {
    Coroutines.StopAll(mb);
    Coroutines.CancelInvoke(mb, null);
    if (mb.mAwoken && !mb.mEnded)
    {
      mb.mEnded = true;
      Messages.Call(mb, Messages.For(mb.GetType()).OnDestroy);
    }
    mb.mEnded = true;
    mb.mDestroyed = true;
    if (sLive.Remove(mb)) sLiveDirty = true;
  }

  // ---- frame ----

  static MonoBehaviour[] Snapshot()
  {
    if (sLiveDirty)
    {
      sLive.Sort((a, b) =>
      {
        int oa = Messages.For(a.GetType()).Order, ob = Messages.For(b.GetType()).Order;
        return oa != ob ? oa.CompareTo(ob) : a.mSeq.CompareTo(b.mSeq);
      });
      sLiveDirty = false;
    }
    return sLive.ToArray();
  }

  static void CallStart(MonoBehaviour mb)
  {
    mb.mStarted = true;
    var result = Messages.Call(mb, Messages.For(mb.GetType()).Start);
    if (result is IEnumerator routine && !mb.mDestroyed) Coroutines.Start(mb, routine);
  }

  public static void RunStarts()
  {
    // Start may add scripts that also want their Start before the first Update.
    for (int pass = 0; pass < 16; pass++)
    {
      bool any = false;
      foreach (var mb in Snapshot())
        if (!mb.mStarted && mb.isActiveAndEnabled)
        {
          any = true;
          CallStart(mb);
        }
      if (!any) break;
    }
  }

  static void RunMessage(Func<MessageTable, MethodInfo> pick)
  {
    foreach (var mb in Snapshot())
    {
      var m = pick(Messages.For(mb.GetType()));
      if (m == null || !mb.isActiveAndEnabled) continue;
      if (!mb.mStarted) CallStart(mb);
      if (mb.isActiveAndEnabled) Messages.Call(mb, m);
    }
  }

  public static void RunFixedUpdate() => RunMessage(t => t.FixedUpdate);
  public static void RunUpdate() => RunMessage(t => t.Update);
  public static void RunLateUpdate() => RunMessage(t => t.LateUpdate);

  public static void SendPause(bool paused)
  {
    foreach (var mb in Snapshot())
    {
      var m = Messages.For(mb.GetType()).OnApplicationPause;
      if (m != null && !mb.mDestroyed && mb.mGameObject.activeInHierarchy) Messages.Call(mb, m, paused);
    }
  }

  // ---- queries ----

  public static IEnumerable<Object> EnumerateLive(Type type, bool includeInactive)
  {
    foreach (var go in sObjects.ToArray())
    {
      if (go.mDestroyed || (!includeInactive && !go.activeInHierarchy)) continue;
      if (type.IsInstanceOfType(go)) yield return go;
      else
        foreach (var c in go.mComponents.ToArray())
          if (!c.mDestroyed && type.IsInstanceOfType(c)) yield return c;
    }
  }

  /// <summary>Root objects of a scene, in creation order.</summary>
  public static List<GameObject> RootsOf(int sceneHandle)
  {
    var list = new List<GameObject>();
    foreach (var go in sObjects)
      if (!go.mDestroyed && go.mTransform.mParent == null && go.mScene == sceneHandle) list.Add(go);
    return list;
  }
}
