// Stand-in for TextMesh Pro's text components (headless, draws nothing): the text and its settings are
// kept as data; preferred sizes are rough estimates (half the font size per character, one line height
// per line).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public enum TextAlignmentOptions
{
  TopLeft = 257,
  Top = 258,
  TopRight = 260,
  Left = 513,
  Center = 514,
  Right = 516,
  Justified = 528,
  BottomLeft = 1025,
  Bottom = 1026,
  BottomRight = 1028,
  MidlineLeft = 4097,
  Midline = 4098,
  MidlineRight = 4100,
}

public enum TextOverflowModes
{
  Overflow = 0,
  Ellipsis = 1,
  Masking = 2,
  Truncate = 3,
  ScrollRect = 4,
  Page = 5,
  Linked = 6,
}

public class TMP_FontAsset : ScriptableObject { }

public class TMP_Settings : ScriptableObject
{
  /// <summary>The font new texts get (settable by the host; null by default).</summary>
  public static TMP_FontAsset defaultFontAsset { get; set; }
}

public abstract class TMP_Text : MaskableGraphic
{
  protected string m_text = "";

  public virtual string text
  {
    get => m_text;
    set => m_text = value ?? "";
  }

  public TMP_FontAsset font { get; set; } = TMP_Settings.defaultFontAsset;
  public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
  public float fontSize { get; set; } = 36f;
  public float fontSizeMin { get; set; } = 18f;
  public float fontSizeMax { get; set; } = 72f;
  public bool enableAutoSizing { get; set; }
  public bool enableWordWrapping { get; set; } = true;
  public bool richText { get; set; } = true;
  public TextOverflowModes overflowMode { get; set; }
  public float characterSpacing { get; set; }
  public float lineSpacing { get; set; }

  /// <summary>Roughly: the longest line's visible characters times half the font size.</summary>
  public float preferredWidth
  {
    get
    {
      int longest = 0;
      foreach (var line in Visible(text).Split('\n')) longest = Math.Max(longest, line.Length);
      return longest * fontSize * 0.5f;
    }
  }

  /// <summary>Roughly: the number of lines times the font size.</summary>
  public float preferredHeight => Visible(text).Split('\n').Length * fontSize;

  public void ForceMeshUpdate() { }

  public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing) { }

  public void SetText(string sourceText) => text = sourceText;

  // The text without rich-text tags such as <color=#fff> or </b>.
  static string Visible(string s)
  {
    if (string.IsNullOrEmpty(s) || s.IndexOf('<') < 0) return s ?? "";
    var sb = new System.Text.StringBuilder(s.Length);
    bool inTag = false;
    foreach (var ch in s)
    {
      if (ch == '<') inTag = true;
      else if (ch == '>' && inTag) inTag = false;
      else if (!inTag) sb.Append(ch);
    }
    return sb.ToString();
  }
}

public class TextMeshProUGUI : TMP_Text { }
