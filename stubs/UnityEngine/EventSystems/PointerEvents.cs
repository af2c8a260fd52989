// Part of the headless engine stand-in (draws nothing): delivers pointer events to a GameObject's
// handlers, for the host and tests, since there is no real pointer. Like the engine's event system, an
// event goes to the nearest object, starting at the target and walking up its parents, that has an
// active handler for it, and there to every active handler component.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public static class PointerEvents
{
  /// <summary>A press and release on the target: PointerDown, PointerUp, then PointerClick.
  /// Returns true if a click handler received it. Nothing happens for an inactive or destroyed target.</summary>
  public static bool Click(GameObject target)
  {
    if (target == null || !target.activeInHierarchy) return false;
    var data = NewData(target);
    Send(target, EventTriggerType.PointerDown, data);
    Send(target, EventTriggerType.PointerUp, data);
    return Send(target, EventTriggerType.PointerClick, data);
  }

  /// <summary>Delivers one event (PointerEnter/Exit/Down/Up/Click, BeginDrag, Drag, EndDrag).
  /// Returns true if a handler received it; a handler's exception is logged.</summary>
  public static bool Send(GameObject target, EventTriggerType type, PointerEventData data = null)
  {
    if (target == null || !target.activeInHierarchy) return false;
    data ??= NewData(target);
    if (type == EventTriggerType.BeginDrag || type == EventTriggerType.Drag) data.dragging = true;
    for (var t = target.transform; t != null; t = t.parent)
    {
      var handlers = new List<IEventSystemHandler>();
      foreach (var c in t.gameObject.GetComponents<IEventSystemHandler>())
        if (Accepts(c, type) && (c is not Behaviour b || b.isActiveAndEnabled)) handlers.Add(c);
      if (handlers.Count == 0) continue;
      foreach (var h in handlers)
      {
        try
        {
          Call(h, type, data);
        }
        catch (Exception e)
        {
          Debug.LogException(e);
        }
      }
      if (type == EventTriggerType.EndDrag) data.dragging = false;
      return true;
    }
    return false;
  }

  static PointerEventData NewData(GameObject target)
  {
    var rt = target.transform as RectTransform;
    var pos = rt != null ? (Vector2)rt.TransformPoint(rt.rect.center) : (Vector2)target.transform.position;
    return new PointerEventData(EventSystem.current)
    {
      position = pos,
      pressPosition = pos,
      pointerPress = target,
      pointerEnter = target,
    };
  }

  static bool Accepts(IEventSystemHandler h, EventTriggerType type) => type switch
  {
    EventTriggerType.PointerEnter => h is IPointerEnterHandler,
    EventTriggerType.PointerExit => h is IPointerExitHandler,
    EventTriggerType.PointerDown => h is IPointerDownHandler,
    EventTriggerType.PointerUp => h is IPointerUpHandler,
    EventTriggerType.PointerClick => h is IPointerClickHandler,
    EventTriggerType.BeginDrag => h is IBeginDragHandler,
    EventTriggerType.Drag => h is IDragHandler,
    EventTriggerType.EndDrag => h is IEndDragHandler,
    _ => false,
  };

  static void Call(IEventSystemHandler h, EventTriggerType type, PointerEventData data)
  {
    switch (type)
    {
      case EventTriggerType.PointerEnter: ((IPointerEnterHandler)h).OnPointerEnter(data); break;
      case EventTriggerType.PointerExit: ((IPointerExitHandler)h).OnPointerExit(data); break;
      case EventTriggerType.PointerDown: ((IPointerDownHandler)h).OnPointerDown(data); break;
      case EventTriggerType.PointerUp: ((IPointerUpHandler)h).OnPointerUp(data); break;
      case EventTriggerType.PointerClick: ((IPointerClickHandler)h).OnPointerClick(data); break;
      case EventTriggerType.BeginDrag: ((IBeginDragHandler)h).OnBeginDrag(data); break;
      case EventTriggerType.Drag: ((IDragHandler)h).OnDrag(data); break;
      case EventTriggerType.EndDrag: ((IEndDragHandler)h).OnEndDrag(data); break;
    }
  }
}
