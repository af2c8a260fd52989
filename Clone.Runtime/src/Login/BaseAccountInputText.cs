using System;
using System.Text.RegularExpressions;
using Clone.Runtime.Windows;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Login;

/// <summary>
/// A login-window account text input. The parent window wires the input
/// events.
///
/// Port of BaseAccountInputText.lua.
/// </summary>
[RequireComponent(typeof(LuaHost))]
public abstract class BaseAccountInputText : MonoBehaviour
{
    /// <summary>
    /// Cached so the host lookup runs once; stays null until the first read of input.
    /// </summary>
    private TMP_InputField? mInput;

    /// <summary>
    /// The input field ("输入框": a TMP_InputField), looked up once from the
    /// host's "input" reference.
    ///
    /// Port of GetInput().
    /// </summary>
    public TMP_InputField input
    {
        get
        {
            if (mInput == null)
            {
                // Throws or returns null per LuaHost's lookup when the host lacks an "input"
                // reference; the getter retries on each read while null.
                mInput = LuaHost.Of(this).Obj<TMP_InputField>("input");
            }

            return mInput;
        }
    }

    /// <summary>The raw entered text, unchanged.</summary>
    public string GetText() => input.text;

    /// <summary>Port of SetText(str).</summary>
    public void SetText(string str) => input.text = str;

    /// <summary>Shows the subclass's format-error alert. Port of
    /// ShowTips().</summary>
    public virtual void ShowTips()
        => WindowApi.ShowAlert(Lang.Tr(GetTipsKey()));

    /// <summary>The key of this input's error alert.</summary>
    protected abstract string GetTipsKey();

    /// <summary>Whether the current text passes this input's rule. Port of
    /// IsValid().</summary>
    public virtual bool IsValid() => true;

    /// <summary>
    /// The EndEdit event: an empty entry is ignored; otherwise every run
    /// of whitespace is stripped back out of the field and the subclass's
    /// validity check runs.
    ///
    /// Port of OnEndEdit(str).
    /// </summary>
    public void OnEndEdit(string str)
    {
        // Listeners see the raw text, before whitespace is stripped, and are told even about empty
        // text.
        OnEndEditEvent?.Invoke(str);
        // Empty text skips both cleaning and the check, so clearing the field never raises an
        // alert.
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        // Writing input.text from inside a field event can fire ValueChanged again; the second
        // pass sees text with no whitespace, so the write yields the same string, e.g. "ab 12"
        // becomes "ab12".
        input.text = Regex.Replace(str, @"\s+", "");

        IsValid();
    }

    /// <summary>The SELECT event: the engine hands over the current text.
    /// Port of OnSelect(str).</summary>
    public void OnSelect(string str)
    {
        OnSelectEvent?.Invoke(str);
    }

    /// <summary>
    /// The VALUE_CHANGED event: strips every whitespace run, writes the
    /// result back, then runs the validity check.
    ///
    /// Port of OnValueChanged(str).
    /// </summary>
    public virtual void OnValueChanged(string str)
    {
        // Fired before the empty check and cleaning, with the text exactly as typed.
        OnValueChangedEvent?.Invoke(str);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        // Every whitespace run is removed, not just trimmed at the ends: " a b\t1 " becomes "ab1".
        input.text = Regex.Replace(str, @"\s+", "");

        // The result is ignored; the call only triggers the subclass alert.
        IsValid();
    }

    /// <summary>The EndEdit event, fired before cleaning.</summary>
    public event Action<string>? OnEndEditEvent;

    /// <summary>The Select event.</summary>
    public event Action<string>? OnSelectEvent;

    /// <summary>The ValueChanged event, fired before cleaning.</summary>
    public event Action<string>? OnValueChangedEvent;
}
