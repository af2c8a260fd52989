// Stand-in for TextMesh Pro's input field (headless, draws nothing): no keyboard; setting text fires
// onValueChanged, and a caller fires onSelect/onDeselect/onEndEdit/onSubmit itself (e.g. the host
// typing into a field invokes onEndEdit with the new text).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro;

public class TMP_InputField : Selectable
{
  public enum ContentType
  {
    Standard = 0,
    Autocorrected = 1,
    IntegerNumber = 2,
    DecimalNumber = 3,
    Alphanumeric = 4,
    Name = 5,
    EmailAddress = 6,
    Password = 7,
    Pin = 8,
    Custom = 9,
  }

  [Serializable]
  public class OnChangeEvent : UnityEvent<string> { }

  [Serializable]
  public class SubmitEvent : UnityEvent<string> { }

  [Serializable]
  public class SelectionEvent : UnityEvent<string> { }

  string mText = "";

  public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
  public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
  public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
  public SelectionEvent onSelect { get; set; } = new SelectionEvent();
  public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

  public TMP_Text textComponent { get; set; }
  public Graphic placeholder { get; set; }
  public ContentType contentType { get; set; }
  public bool readOnly { get; set; }
  public int characterLimit { get; set; }
  public bool restoreOriginalTextOnEscape { get; set; } = true;
  public bool shouldHideMobileInput { get; set; }
  public bool isFocused { get; private set; }

  /// <summary>A change fires onValueChanged (the text is cut to characterLimit when one is set).</summary>
  public string text
  {
    get => mText;
    set => Set(value, true);
  }

  public void SetTextWithoutNotify(string input) => Set(input, false);

  void Set(string value, bool notify)
  {
    value ??= "";
    if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
    if (value == mText) return;
    mText = value;
    ForceLabelUpdate();
    if (notify) onValueChanged.Invoke(value);
  }

  /// <summary>Copies the text to the text component (masked for passwords).</summary>
  public void ForceLabelUpdate()
  {
    if (textComponent != null)
      textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin
        ? new string('*', mText.Length) : mText;
  }

  public void ActivateInputField()
  {
    if (isFocused) return;
    isFocused = true;
    onSelect.Invoke(mText);
  }

  public void DeactivateInputField()
  {
    if (!isFocused) return;
    isFocused = false;
    onEndEdit.Invoke(mText);
    onDeselect.Invoke(mText);
  }
}
