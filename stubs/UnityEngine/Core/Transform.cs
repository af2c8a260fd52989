// Stand-in for the engine's Transform (headless, draws nothing): the parent/child tree with sibling
// order, slash-path Find, and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
  internal Transform mParent;
  internal readonly List<Transform> mChildren = new List<Transform>();
  internal Vector3 mLocalPosition;
  internal Quaternion mLocalRotation = Quaternion.identity;
  internal Vector3 mLocalScale = Vector3.one;

  internal Transform() { }

  // ---- local values ----

  public Vector3 localPosition
  {
    get => GetLocalPosition();
    set => SetLocalPosition(value);
  }

  internal virtual Vector3 GetLocalPosition() => mLocalPosition;
  internal virtual void SetLocalPosition(Vector3 value) => mLocalPosition = value;

  public Quaternion localRotation
  {
    get => mLocalRotation;
    set => mLocalRotation = value;
  }

  public Vector3 localEulerAngles
  {
    get => mLocalRotation.eulerAngles;
    set => mLocalRotation = Quaternion.Euler(value);
  }

  public Vector3 localScale
  {
    get => mLocalScale;
    set => mLocalScale = value;
  }

  // ---- world values ----

  public Vector3 position
  {
    get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
    set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
  }

  public Quaternion rotation
  {
    get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
    set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
  }

  public Vector3 eulerAngles
  {
    get => rotation.eulerAngles;
    set => rotation = Quaternion.Euler(value);
  }

  public Vector3 lossyScale
  {
    get
    {
      var s = mLocalScale;
      for (var p = mParent; p != null; p = p.mParent) s = Vector3.Scale(s, p.mLocalScale);
      return s;
    }
  }

  public Matrix4x4 localToWorldMatrix
  {
    get
    {
      var m = Matrix4x4.TRS(localPosition, mLocalRotation, mLocalScale);
      return mParent == null ? m : mParent.localToWorldMatrix * m;
    }
  }

  public Vector3 TransformPoint(Vector3 point)
  {
    for (var t = this; t != null; t = t.mParent)
      point = t.mLocalRotation * Vector3.Scale(t.mLocalScale, point) + t.localPosition;
    return point;
  }

  public Vector3 TransformVector(Vector3 vector)
  {
    for (var t = this; t != null; t = t.mParent)
      vector = t.mLocalRotation * Vector3.Scale(t.mLocalScale, vector);
    return vector;
  }

  public Vector3 InverseTransformPoint(Vector3 point)
  {
    if (mParent != null) point = mParent.InverseTransformPoint(point);
    return Vector3.Scale(Inv(mLocalScale), Quaternion.Inverse(mLocalRotation) * (point - localPosition));
  }

  public Vector3 InverseTransformVector(Vector3 vector)
  {
    if (mParent != null) vector = mParent.InverseTransformVector(vector);
    return Vector3.Scale(Inv(mLocalScale), Quaternion.Inverse(mLocalRotation) * vector);
  }

  static Vector3 Inv(Vector3 s) =>
    new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

  // ---- tree ----

  public Transform parent
  {
    get => mParent;
    // Unity also logs a warning here when this is a RectTransform, suggesting SetParent with
    // worldPositionStays false; this stub sets it silently.
    set => SetParent(value, true);
  }

  public Transform root
  {
    get
    {
      var t = this;
      while (t.mParent != null) t = t.mParent;
      return t;
    }
  }

  public int childCount => mChildren.Count;

  /// <summary>
  /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity throws a
  /// UnityException ("Transform child out of bounds").
  /// </summary>
  public Transform GetChild(int index) => mChildren[index];

  public void SetParent(Transform parent) => SetParent(parent, true);

  public void SetParent(Transform parent, bool worldPositionStays)
  {
    if (parent == mParent) return;
    for (var p = parent; p != null; p = p.mParent)
      if (p == this)
      {
        Debug.LogError("SetParent: " + name + " cannot become a child of its own descendant");
        return;
      }
    var go = mGameObject;
    Vector3 wp = position, ws = lossyScale;
    Quaternion wr = rotation;
    bool wasActive = go.activeInHierarchy;
    int scene = root.mGameObject.mScene;

    mParent?.mChildren.Remove(this);
    mParent = parent;
    if (parent != null) parent.mChildren.Add(this);
    else go.mScene = scene;

    if (worldPositionStays)
    {
      position = wp;
      rotation = wr;
      var ps = parent != null ? parent.lossyScale : Vector3.one;
      mLocalScale = Vector3.Scale(ws, Inv(ps));
    }
    bool nowActive = go.activeInHierarchy;
    if (wasActive != nowActive) Lifecycle.HierarchyActiveChanged(go, nowActive);
  }

  public bool IsChildOf(Transform parent)
  {
    for (var t = this; t != null; t = t.mParent)
      if (t == parent) return true;
    return false;
  }

  public int GetSiblingIndex() => mParent == null ? 0 : mParent.mChildren.IndexOf(this);

  public void SetSiblingIndex(int index)
  {
    if (mParent == null) return;
    var list = mParent.mChildren;
    list.Remove(this);
    if (index < 0) index = 0;
    if (index > list.Count) index = list.Count;
    list.Insert(index, this);
  }

  public void SetAsFirstSibling() => SetSiblingIndex(0);

  public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

  /// <summary>Finds a child by name; "a/b/c" walks down one level per part. Inactive children count.</summary>
  public Transform Find(string n)
  {
    if (n == null) return null;
    var t = this;
    foreach (var part in n.Split('/'))
    {
      if (part.Length == 0) continue;
      Transform next = null;
      foreach (var c in t.mChildren)
        if (c.name == part)
        {
          next = c;
          break;
        }
      if (next == null) return null;
      t = next;
    }
    return t;
  }

  /// <summary>Enumerates the children (a copy, so the loop may reparent or destroy them).</summary>
  public IEnumerator GetEnumerator() => new List<Transform>(mChildren).GetEnumerator();

  // Used when a plain Transform is swapped for a RectTransform: the new one takes over the place.
  internal void CopyPlaceFrom(Transform old)
  {
    mGameObject = old.mGameObject;
    mParent = old.mParent;
    mChildren.AddRange(old.mChildren);
    foreach (var c in mChildren) c.mParent = this;
    mLocalPosition = old.mLocalPosition;
    mLocalRotation = old.mLocalRotation;
    mLocalScale = old.mLocalScale;
    if (mParent != null)
    {
      int i = mParent.mChildren.IndexOf(old);
      mParent.mChildren[i] = this;
    }
  }
}
