// Stand-in for the engine's UI event system (headless, draws nothing): the pointer handler interfaces,
// event data, UIBehaviour, EventSystem and EventTrigger. Nothing reads a real pointer; the host or a test
// delivers events with PointerEvents (PointerEvents.cs).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems;

public interface IEventSystemHandler { }

public interface IPointerDownHandler : IEventSystemHandler
{
  void OnPointerDown(PointerEventData eventData);
}

public interface IPointerUpHandler : IEventSystemHandler
{
  void OnPointerUp(PointerEventData eventData);
}

public interface IPointerClickHandler : IEventSystemHandler
{
  void OnPointerClick(PointerEventData eventData);
}

public interface IPointerEnterHandler : IEventSystemHandler
{
  void OnPointerEnter(PointerEventData eventData);
}

public interface IPointerExitHandler : IEventSystemHandler
{
  void OnPointerExit(PointerEventData eventData);
}

public interface IBeginDragHandler : IEventSystemHandler
{
  void OnBeginDrag(PointerEventData eventData);
}

public interface IDragHandler : IEventSystemHandler
{
  void OnDrag(PointerEventData eventData);
}

public interface IEndDragHandler : IEventSystemHandler
{
  void OnEndDrag(PointerEventData eventData);
}

public class BaseEventData
{
  public BaseEventData(EventSystem eventSystem) => currentInputModule = eventSystem;

  /// <summary>
  /// Holds the EventSystem passed in; in Unity this property is the BaseInputModule.
  /// </summary>
  internal EventSystem currentInputModule { get; }

  public bool used { get; private set; }

  public void Use() => used = true;

  public GameObject selectedObject { get; set; }
}

public class PointerEventData : BaseEventData
{
  public enum InputButton
  {
    Left = 0,
    Right = 1,
    Middle = 2,
  }

  public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

  public Vector2 position { get; set; }
  public Vector2 pressPosition { get; set; }
  public Vector2 delta { get; set; }
  public bool dragging { get; set; }
  public InputButton button { get; set; }
  public int clickCount { get; set; } = 1;
  public int pointerId { get; set; }
  public GameObject pointerPress { get; set; }
  public GameObject pointerEnter { get; set; }
}

/// <summary>Base of the UI components. Like the engine it declares no message methods here.</summary>
[RequireComponent(typeof(RectTransform))]
public abstract class UIBehaviour : MonoBehaviour
{
  public virtual bool IsActive() => isActiveAndEnabled;
}

public class EventSystem : UIBehaviour
{
  static readonly List<EventSystem> sAll = new List<EventSystem>();

  public EventSystem() => sAll.Add(this);

  /// <summary>The first live, active EventSystem.</summary>
  public static EventSystem current
  {
    get
    {
      sAll.RemoveAll(e => e == null);
      foreach (var e in sAll)
        if (e.isActiveAndEnabled) return e;
      return null;
    }
  }

  public int pixelDragThreshold { get; set; } = 10;

  public GameObject currentSelectedGameObject { get; private set; }

  /// <summary>
  /// Only stores the object; Unity also sends Deselect to the old selection and Select to the new
  /// one.
  /// </summary>
  public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
}

public enum EventTriggerType
{
  PointerEnter = 0,
  PointerExit = 1,
  PointerDown = 2,
  PointerUp = 3,
  PointerClick = 4,
  Drag = 5,
  Drop = 6,
  Scroll = 7,
  UpdateSelected = 8,
  Select = 9,
  Deselect = 10,
  Move = 11,
  InitializePotentialDrag = 12,
  BeginDrag = 13,
  EndDrag = 14,
  Submit = 15,
  Cancel = 16,
}

/// <summary>Calls the callbacks of its entries for the pointer events delivered to its object.</summary>
public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
  IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
  [Serializable]
  public class TriggerEvent : UnityEvent<BaseEventData> { }

  [Serializable]
  public class Entry
  {
    public EventTriggerType eventID = EventTriggerType.PointerClick;
    public TriggerEvent callback = new TriggerEvent();
  }

  List<Entry> mTriggers;

  public List<Entry> triggers
  {
    get => mTriggers ??= new List<Entry>();
    set => mTriggers = value;
  }

  void Execute(EventTriggerType id, BaseEventData eventData)
  {
    foreach (var e in triggers.ToArray())
      if (e != null && e.eventID == id) e.callback?.Invoke(eventData);
  }

  /// <summary>
  /// Only these eight types reach entries; unlike Unity, entries for Drop, Scroll, Select and the
  /// rest never fire.
  /// </summary>
  public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
  public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
  public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
  public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
  public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
  public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
  public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
  public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
}
