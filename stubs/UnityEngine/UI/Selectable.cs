// Stand-in for the engine's UI controls (headless, draws nothing): Selectable, Button, Toggle, Slider and
// Scrollbar. Their events fire when a caller clicks them (see EventSystems/PointerEvents.cs) or sets their
// values from code, as in the engine.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
  public bool interactable { get; set; } = true;
  public Graphic targetGraphic { get; set; }
  public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

  /// <summary>Interactable, and no CanvasGroup above says otherwise.</summary>
  public virtual bool IsInteractable()
  {
    if (!interactable) return false;
    for (var t = transform; t != null; t = t.parent)
    {
      var g = t.GetComponent<CanvasGroup>();
      if (g != null && g.enabled)
      {
        if (!g.interactable) return false;
        if (g.ignoreParentGroups) break;
      }
    }
    return true;
  }

  /// <summary>
  /// Empty in this stub; in Unity these update the control's pressed and highlighted state, and a
  /// left pointer down selects it.
  /// </summary>
  public virtual void OnPointerDown(PointerEventData eventData) { }
  public virtual void OnPointerUp(PointerEventData eventData) { }
  public virtual void OnPointerEnter(PointerEventData eventData) { }
  public virtual void OnPointerExit(PointerEventData eventData) { }
}

public class Button : Selectable, IPointerClickHandler
{
  [Serializable]
  public class ButtonClickedEvent : UnityEvent { }

  ButtonClickedEvent mOnClick = new ButtonClickedEvent();

  public ButtonClickedEvent onClick
  {
    get => mOnClick;
    set => mOnClick = value;
  }

  /// <summary>Fires onClick when the button is active and interactable (left button only).</summary>
  public virtual void OnPointerClick(PointerEventData eventData)
  {
    // A null eventData counts as a left click here; Unity reads its button unchecked and would
    // throw.
    if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
    if (!IsActive() || !IsInteractable()) return;
    onClick.Invoke();
  }
}

public class ToggleGroup : UIBehaviour
{
  public bool allowSwitchOff { get; set; }
}

public class Toggle : Selectable, IPointerClickHandler
{
  [Serializable]
  public class ToggleEvent : UnityEvent<bool> { }

  bool mIsOn;

  public ToggleEvent onValueChanged = new ToggleEvent();

  public ToggleGroup group { get; set; }

  /// <summary>Setting a new value fires onValueChanged.</summary>
  public bool isOn
  {
    get => mIsOn;
    set => Set(value, true);
  }

  public void SetIsOnWithoutNotify(bool value) => Set(value, false);

  /// <summary>
  /// Unlike Unity's ToggleGroup, the others are switched off through isOn even on the no-notify
  /// path, and code may turn the last toggle off despite allowSwitchOff.
  /// </summary>
  void Set(bool value, bool notify)
  {
    if (mIsOn == value) return;
    mIsOn = value;
    // Turning one toggle of a group on turns the others off.
    if (value && group != null)
      foreach (var other in UnityEngine.Object.FindObjectsOfType<Toggle>())
        if (other != this && other.group == group && other.mIsOn) other.isOn = false;
    if (notify) onValueChanged.Invoke(value);
  }

  /// <summary>Flips isOn when active and interactable (left button only).</summary>
  public virtual void OnPointerClick(PointerEventData eventData)
  {
    if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
    if (!IsActive() || !IsInteractable()) return;
    if (mIsOn && group != null && !group.allowSwitchOff) return;
    isOn = !isOn;
  }
}

public class Slider : Selectable
{
  [Serializable]
  public class SliderEvent : UnityEvent<float> { }

  float mMin, mMax = 1f, mValue;
  bool mWhole;
  SliderEvent mOnValueChanged = new SliderEvent();

  public SliderEvent onValueChanged
  {
    get => mOnValueChanged;
    set => mOnValueChanged = value;
  }

  public float minValue
  {
    get => mMin;
    set
    {
      mMin = value;
      Set(mValue, true);
    }
  }

  public float maxValue
  {
    get => mMax;
    set
    {
      mMax = value;
      Set(mValue, true);
    }
  }

  public bool wholeNumbers
  {
    get => mWhole;
    set
    {
      mWhole = value;
      Set(mValue, true);
    }
  }

  /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
  public float value
  {
    get => mWhole ? Mathf.Round(mValue) : mValue;
    set => Set(value, true);
  }

  public float normalizedValue
  {
    get => Mathf.Approximately(mMin, mMax) ? 0f : Mathf.InverseLerp(mMin, mMax, value);
    set => this.value = Mathf.Lerp(mMin, mMax, value);
  }

  public void SetValueWithoutNotify(float input) => Set(input, false);

  void Set(float input, bool notify)
  {
    float v = Mathf.Clamp(input, Mathf.Min(mMin, mMax), Mathf.Max(mMin, mMax));
    if (mWhole) v = Mathf.Round(v);
    if (v == mValue) return;
    mValue = v;
    if (notify) onValueChanged.Invoke(v);
  }
}

public class Scrollbar : Selectable
{
  [Serializable]
  public class ScrollEvent : UnityEvent<float> { }

  float mValue;

  public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

  public float size { get; set; } = 0.2f;

  /// <summary>0..1; a change fires onValueChanged.</summary>
  public float value
  {
    get => mValue;
    set
    {
      float v = Mathf.Clamp01(value);
      if (v == mValue) return;
      mValue = v;
      onValueChanged.Invoke(v);
    }
  }

  public void SetValueWithoutNotify(float input) => mValue = Mathf.Clamp01(input);
}
