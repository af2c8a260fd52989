// Stand-in for the engine's RectTransform (headless, draws nothing): anchors, pivot, size and anchored
// position, with the rect and the local position derived from the parent's rect as the UI layout does.
namespace UnityEngine;

public sealed class RectTransform : Transform
{
  internal Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
  internal Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
  internal Vector2 mPivot = new Vector2(0.5f, 0.5f);
  internal Vector2 mSizeDelta = new Vector2(100f, 100f);
  internal Vector2 mAnchoredPosition;
  internal float mZ;

  internal RectTransform() { }

  public Vector2 anchorMin { get => mAnchorMin; set => mAnchorMin = value; }
  public Vector2 anchorMax { get => mAnchorMax; set => mAnchorMax = value; }
  public Vector2 pivot { get => mPivot; set => mPivot = value; }
  public Vector2 sizeDelta { get => mSizeDelta; set => mSizeDelta = value; }
  public Vector2 anchoredPosition { get => mAnchoredPosition; set => mAnchoredPosition = value; }

  public Vector3 anchoredPosition3D
  {
    get => new Vector3(mAnchoredPosition.x, mAnchoredPosition.y, mZ);
    set
    {
      mAnchoredPosition = new Vector2(value.x, value.y);
      mZ = value.z;
    }
  }

  // Size of the parent's rect (zero when the parent is not a RectTransform).
  Vector2 ParentSize => mParent is RectTransform p ? p.rect.size : Vector2.zero;

  Vector2 ParentMin => mParent is RectTransform p ? p.rect.min : Vector2.zero;

  // The point anchoredPosition is measured from, in the parent's local space.
  Vector2 AnchorReference
  {
    get
    {
      var ps = ParentSize;
      var a = new Vector2(
        Mathf.LerpUnclamped(mAnchorMin.x, mAnchorMax.x, mPivot.x),
        Mathf.LerpUnclamped(mAnchorMin.y, mAnchorMax.y, mPivot.y));
      return ParentMin + new Vector2(ps.x * a.x, ps.y * a.y);
    }
  }

  public Rect rect
  {
    get
    {
      var ps = ParentSize;
      var size = new Vector2(
        mSizeDelta.x + ps.x * (mAnchorMax.x - mAnchorMin.x),
        mSizeDelta.y + ps.y * (mAnchorMax.y - mAnchorMin.y));
      return new Rect(-mPivot.x * size.x, -mPivot.y * size.y, size.x, size.y);
    }
  }

  public Vector2 offsetMin
  {
    get => mAnchoredPosition - Vector2.Scale(mSizeDelta, mPivot);
    set
    {
      var d = value - offsetMin;
      mSizeDelta -= d;
      mAnchoredPosition += Vector2.Scale(d, Vector2.one - mPivot);
    }
  }

  public Vector2 offsetMax
  {
    get => mAnchoredPosition + Vector2.Scale(mSizeDelta, Vector2.one - mPivot);
    set
    {
      var d = value - offsetMax;
      mSizeDelta += d;
      mAnchoredPosition += Vector2.Scale(d, mPivot);
    }
  }

  internal override Vector3 GetLocalPosition()
  {
    var p = AnchorReference + mAnchoredPosition;
    return new Vector3(p.x, p.y, mZ);
  }

  internal override void SetLocalPosition(Vector3 value)
  {
    mAnchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
    mZ = value.z;
  }

  /// <summary>Fills the four corners (bottom-left, top-left, top-right, bottom-right) in world space.</summary>
  public void GetWorldCorners(Vector3[] fourCornersArray)
  {
    if (fourCornersArray == null || fourCornersArray.Length < 4) return;
    var r = rect;
    fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
    fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
    fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
    fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
  }

  /// <summary>
  /// A null array or one shorter than four returns silently here, where Unity logs an error.
  /// </summary>
  public void GetLocalCorners(Vector3[] fourCornersArray)
  {
    if (fourCornersArray == null || fourCornersArray.Length < 4) return;
    var r = rect;
    fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
    fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
    fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
    fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
  }
}
