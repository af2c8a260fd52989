// Stand-in for the engine's Canvas, CanvasGroup and CanvasRenderer (headless, draws nothing): sorting and
// alpha values are kept as data.
namespace UnityEngine;

public enum RenderMode
{
  ScreenSpaceOverlay = 0,
  ScreenSpaceCamera = 1,
  WorldSpace = 2,
}

[RequireComponent(typeof(RectTransform))]
public sealed class Canvas : Behaviour
{
  public int sortingOrder { get; set; }
  public bool overrideSorting { get; set; }
  public Camera worldCamera { get; set; }
  public RenderMode renderMode { get; set; }
  public int sortingLayerID { get; set; }
  public string sortingLayerName { get; set; } = "Default";

  public bool isRootCanvas => rootCanvas == this;

  /// <summary>The top-most Canvas among this one and its parents.</summary>
  public Canvas rootCanvas
  {
    get
    {
      Canvas top = this;
      for (var t = transform.parent; t != null; t = t.parent)
      {
        var c = t.GetComponent<Canvas>();
        if (c != null) top = c;
      }
      return top;
    }
  }

  public static void ForceUpdateCanvases() { }
}

public sealed class CanvasGroup : Behaviour
{
  float mAlpha = 1f;

  public float alpha
  {
    get => mAlpha;
    set => mAlpha = Mathf.Clamp01(value);
  }

  public bool blocksRaycasts { get; set; } = true;
  public bool interactable { get; set; } = true;
  public bool ignoreParentGroups { get; set; }
}

public sealed class CanvasRenderer : Component
{
  public bool cull { get; set; }
}
