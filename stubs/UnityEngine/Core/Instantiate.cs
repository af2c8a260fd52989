// Stand-in for the engine's Object.Instantiate (headless, draws nothing): a deep copy of a GameObject
// hierarchy. Component fields are copied (public and private instance fields, walking the base types):
//   - references to objects inside the copied hierarchy point at their copies, others are kept;
//   - arrays and List<T> get new containers with their elements copied by the same rules;
//   - [Serializable] plain classes (e.g. LuaParam) are copied field by field (shared ones stay shared);
//   - delegates, UnityEvents, [NonSerialized] fields and other objects (dictionaries, closures, iterators)
//     are not copied: the copy keeps what its own constructor made.
// Awake/OnEnable of the copy run after all fields are copied, as after the engine's deserialisation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

internal static class Cloner
{
  const BindingFlags Fields =
    BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

  static readonly object Skip = new object();
  static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

  // Engine bookkeeping (ids, owner links, message state) is never copied field by field.
  static bool IsBookkeeping(Type t) =>
    t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
    t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);

  public static Object Clone(Object original, Transform parent, bool worldSpace)
  {
    if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
    switch (original)
    {
      case GameObject go:
        return CloneTree(go, parent, worldSpace, out _);
      case Component c:
        CloneTree(c.gameObject, parent, worldSpace, out var map);
        return (Object)map[c];
      default:
      {
        var copy = (Object)Activator.CreateInstance(original.GetType(), true);
        CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        copy.name = original.name + "(Clone)";
        copy.hideFlags = original.hideFlags;
        return copy;
      }
    }
  }

  static GameObject CloneTree(GameObject original, Transform parent, bool worldSpace, out Dictionary<object, object> map)
  {
    map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
    Lifecycle.BeginHold();
    try
    {
      var root = CopyNode(original, map);
      foreach (var pair in new List<KeyValuePair<object, object>>(map))
        if (pair.Key is Component src && src is not Transform)
          CopyFields(src, pair.Value, map);
      root.name = original.name + "(Clone)";
      var rt = root.transform;
      if (parent != null) rt.SetParent(parent, false);
      if (worldSpace)
      {
        rt.position = original.transform.position;
        rt.rotation = original.transform.rotation;
      }
      return root;
    }
    finally
    {
      Lifecycle.EndHold();
    }
  }

  // Makes the GameObject, its transform and empty components, then the children.
  static GameObject CopyNode(GameObject src, Dictionary<object, object> map)
  {
    bool rect = src.transform is RectTransform;
    var go = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
    go.mActiveSelf = src.mActiveSelf;
    go.layer = src.layer;
    go.tag = src.tag;
    go.hideFlags = src.hideFlags;
    map[src] = go;
    CopyTransform(src.transform, go.transform);
    map[src.transform] = go.transform;

    foreach (var c in src.mComponents)
    {
      if (c is Transform || c.mDestroyed) continue;
      var copy = Lifecycle.Attach(go, c.GetType());
      if (c is Behaviour b) ((Behaviour)copy).mEnabled = b.mEnabled;
      copy.hideFlags = c.hideFlags;
      map[c] = copy;
    }
    foreach (var child in src.transform.mChildren)
    {
      var cgo = CopyNode(child.mGameObject, map);
      cgo.mTransform.mParent = go.mTransform;
      go.mTransform.mChildren.Add(cgo.mTransform);
    }
    return go;
  }

  static void CopyTransform(Transform src, Transform dst)
  {
    dst.mLocalPosition = src.mLocalPosition;
    dst.mLocalRotation = src.mLocalRotation;
    dst.mLocalScale = src.mLocalScale;
    if (src is RectTransform s && dst is RectTransform d)
    {
      d.mAnchorMin = s.mAnchorMin;
      d.mAnchorMax = s.mAnchorMax;
      d.mPivot = s.mPivot;
      d.mSizeDelta = s.mSizeDelta;
      d.mAnchoredPosition = s.mAnchoredPosition;
      d.mZ = s.mZ;
    }
  }

  static FieldInfo[] FieldsOf(Type type)
  {
    if (sFields.TryGetValue(type, out var fields)) return fields;
    var list = new List<FieldInfo>();
    for (var t = type; t != null && t != typeof(object); t = t.BaseType)
    {
      if (IsBookkeeping(t)) continue;
      foreach (var f in t.GetFields(Fields))
#pragma warning disable SYSLIB0050 // [NonSerialized] is exactly the marker wanted here
        if (!f.IsNotSerialized && !f.IsLiteral) list.Add(f);
#pragma warning restore SYSLIB0050
    }
    return sFields[type] = list.ToArray();
  }

  static void CopyFields(object src, object dst, Dictionary<object, object> map)
  {
    foreach (var f in FieldsOf(src.GetType()))
    {
      var v = CopyValue(f.GetValue(src), map);
      if (v != Skip) f.SetValue(dst, v);
    }
  }

  static object CopyValue(object value, Dictionary<object, object> map)
  {
    if (value == null) return null;
    if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
    var t = value.GetType();
    if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
    if (value is Delegate || value is Events.UnityEventBase) return Skip;
    if (t.IsValueType)
    {
      // A boxed copy already; fix up any references it holds.
      foreach (var f in FieldsOf(t))
        if (!f.FieldType.IsValueType)
        {
          var v = CopyValue(f.GetValue(value), map);
          if (v != Skip) f.SetValue(value, v);
        }
      return value;
    }
    if (map.TryGetValue(value, out var seen)) return seen;
    if (t.IsArray)
    {
      var src = (Array)value;
      var arr = Array.CreateInstance(t.GetElementType(), src.Length);
      map[value] = arr;
      for (int i = 0; i < src.Length; i++)
      {
        var v = CopyValue(src.GetValue(i), map);
        arr.SetValue(v == Skip ? null : v, i);
      }
      return arr;
    }
    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
    {
      var list = (IList)Activator.CreateInstance(t);
      map[value] = list;
      foreach (var e in (IList)value)
      {
        var v = CopyValue(e, map);
        list.Add(v == Skip ? null : v);
      }
      return list;
    }
    if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
    {
      object copy;
      try
      {
        copy = Activator.CreateInstance(t, true);
      }
      catch (MissingMethodException)
      {
        copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
      }
      map[value] = copy;
      CopyFields(value, copy, map);
      return copy;
    }
    return Skip;
  }
}
