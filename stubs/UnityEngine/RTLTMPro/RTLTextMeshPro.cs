// Stand-in for RTL TextMesh Pro's right-to-left text component (headless, draws nothing): it does no
// shaping; the text set is kept as OriginalText and shown as is.
using TMPro;

namespace RTLTMPro;

public class RTLTextMeshPro : TextMeshProUGUI
{
  protected string originalText = "";

  /// <summary>The text as the caller set it.</summary>
  public string OriginalText => originalText;

  public bool PreserveNumbers { get; set; }
  public bool Farsi { get; set; } = true;
  public bool FixTags { get; set; } = true;
  public bool ForceFix { get; set; }

  public override string text
  {
    get => base.text;
    set
    {
      originalText = value ?? "";
      base.text = originalText;
    }
  }
}
