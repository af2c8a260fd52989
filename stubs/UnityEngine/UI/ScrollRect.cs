// Stand-in for the engine's ScrollRect (headless, draws nothing): it does no dragging or inertia; the
// normalized position is kept as data and setting it fires onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class ScrollRect : UIBehaviour
{
  public enum MovementType
  {
    Unrestricted = 0,
    Elastic = 1,
    Clamped = 2,
  }

  [Serializable]
  public class ScrollRectEvent : UnityEvent<Vector2> { }

  Vector2 mNormalized = new Vector2(0f, 1f);
  ScrollRectEvent mOnValueChanged = new ScrollRectEvent();

  public RectTransform content { get; set; }
  public RectTransform viewport { get; set; }
  public bool horizontal { get; set; } = true;
  public bool vertical { get; set; } = true;
  public MovementType movementType { get; set; } = MovementType.Elastic;
  public float scrollSensitivity { get; set; } = 1f;
  public bool inertia { get; set; } = true;
  public Vector2 velocity { get; set; }
  public Scrollbar horizontalScrollbar { get; set; }
  public Scrollbar verticalScrollbar { get; set; }

  public ScrollRectEvent onValueChanged
  {
    get => mOnValueChanged;
    set => mOnValueChanged = value;
  }

  /// <summary>(0, 0) is bottom-left, (0, 1) top-left; a change fires onValueChanged.</summary>
  public Vector2 normalizedPosition
  {
    get => mNormalized;
    set
    {
      if (value.x == mNormalized.x && value.y == mNormalized.y) return;
      mNormalized = value;
      onValueChanged.Invoke(value);
    }
  }

  public float horizontalNormalizedPosition
  {
    get => mNormalized.x;
    set => normalizedPosition = new Vector2(value, mNormalized.y);
  }

  public float verticalNormalizedPosition
  {
    get => mNormalized.y;
    set => normalizedPosition = new Vector2(mNormalized.x, value);
  }

  public void StopMovement() => velocity = Vector2.zero;
}
