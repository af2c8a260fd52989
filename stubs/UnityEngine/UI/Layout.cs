// Stand-in for the engine's UI layout components (headless, draws nothing): no layout pass runs; the
// settings are kept as data.
namespace UnityEngine.UI;

public class RectOffset
{
  public RectOffset() { }

  public RectOffset(int left, int right, int top, int bottom)
  {
    this.left = left;
    this.right = right;
    this.top = top;
    this.bottom = bottom;
  }

  public int left { get; set; }
  public int right { get; set; }
  public int top { get; set; }
  public int bottom { get; set; }
  public int horizontal => left + right;
  public int vertical => top + bottom;
}

public abstract class LayoutGroup : EventSystems.UIBehaviour
{
  RectOffset mPadding = new RectOffset();

  public RectOffset padding
  {
    get => mPadding;
    set => mPadding = value ?? new RectOffset();
  }

  public TextAnchor childAlignment { get; set; }
}

public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
{
  public float spacing { get; set; }
  public bool reverseArrangement { get; set; }
  public bool childControlWidth { get; set; } = true;
  public bool childControlHeight { get; set; } = true;
  public bool childForceExpandWidth { get; set; } = true;
  public bool childForceExpandHeight { get; set; } = true;
}

public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

public class LayoutElement : EventSystems.UIBehaviour
{
  public bool ignoreLayout { get; set; }
  public float minWidth { get; set; } = -1f;
  public float minHeight { get; set; } = -1f;
  public float preferredWidth { get; set; } = -1f;
  public float preferredHeight { get; set; } = -1f;
}

public static class LayoutRebuilder
{
  /// <summary>
  /// This does nothing here. Unity recomputes the sizes and positions under layoutRoot at once.
  /// </summary>
  public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
}
