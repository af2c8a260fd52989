// Stand-in for the engine's UI graphics (headless, draws nothing): Graphic, Image, RawImage, Text, the
// mesh-effect hook and the clipping types keep their values as data.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class Graphic : UIBehaviour
{
  public virtual Color color { get; set; } = Color.white;
  public virtual bool raycastTarget { get; set; } = true;
  public virtual Material material { get; set; }

  public RectTransform rectTransform => transform as RectTransform;

  public Canvas canvas => GetComponentInParent<Canvas>(true);

  /// <summary>Sizes the rect to the graphic's natural size (an Image to its sprite, a RawImage to its texture).</summary>
  public virtual void SetNativeSize() { }

  public virtual void SetAllDirty() { }
  public virtual void SetVerticesDirty() { }
  public virtual void SetMaterialDirty() { }
}

public abstract class MaskableGraphic : Graphic
{
  public bool maskable { get; set; } = true;
}

public class Image : MaskableGraphic
{
  public enum Type
  {
    Simple = 0,
    Sliced = 1,
    Tiled = 2,
    Filled = 3,
  }

  float mFillAmount = 1f;

  public Sprite sprite { get; set; }
  public Sprite overrideSprite { get => sprite; set => sprite = value; }
  public Type type { get; set; }
  public bool preserveAspect { get; set; }

  public float fillAmount
  {
    get => mFillAmount;
    set => mFillAmount = Mathf.Clamp01(value);
  }

  public override void SetNativeSize()
  {
    if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
  }
}

public class RawImage : MaskableGraphic
{
  public Texture texture { get; set; }
  public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

  public override void SetNativeSize()
  {
    if (texture != null && rectTransform != null)
      rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
  }
}

public class Text : MaskableGraphic
{
  public virtual string text { get; set; } = "";
  public int fontSize { get; set; } = 14;
  public TextAnchor alignment { get; set; }
}

/// <summary>Hook for scripts that rewrite a graphic's mesh (never called headless: there is no mesh).</summary>
[RequireComponent(typeof(Graphic))]
public abstract class BaseMeshEffect : UIBehaviour
{
  public Graphic graphic => GetComponent<Graphic>();

  public abstract void ModifyMesh(VertexHelper vh);
}

/// <summary>A triangle list of UI vertices.</summary>
public class VertexHelper
{
  readonly List<UIVertex> mVerts = new List<UIVertex>();

  public int currentVertCount => mVerts.Count;

  public void Clear() => mVerts.Clear();

  public void GetUIVertexStream(List<UIVertex> stream)
  {
    stream.Clear();
    stream.AddRange(mVerts);
  }

  public void AddUIVertexTriangleStream(List<UIVertex> verts) => mVerts.AddRange(verts);
}

public interface IClippable
{
  GameObject gameObject { get; }
  RectTransform rectTransform { get; }
  void RecalculateClipping();
  void Cull(Rect clipRect, bool validRect);
  void SetClipRect(Rect value, bool validRect);
  void SetClipSoftness(Vector2 clipSoftness);
}

/// <summary>Clips its children to its rect; here it only keeps the list of clippables.</summary>
public class RectMask2D : UIBehaviour
{
  readonly HashSet<IClippable> mClippables = new HashSet<IClippable>();

  public RectTransform rectTransform => transform as RectTransform;

  public Rect canvasRect => rectTransform.rect;

  public void AddClippable(IClippable clippable)
  {
    if (clippable != null && mClippables.Add(clippable)) clippable.SetClipRect(canvasRect, true);
  }

  public void RemoveClippable(IClippable clippable)
  {
    if (clippable != null && mClippables.Remove(clippable)) clippable.SetClipRect(Rect.zero, false);
  }
}

public class Mask : UIBehaviour
{
  public bool showMaskGraphic { get; set; } = true;
}

public static class MaskUtilities
{
  /// <summary>The nearest active RectMask2D above the clippable (not on its own object).</summary>
  public static RectMask2D GetRectMaskForClippable(IClippable clippable)
  {
    var t = clippable?.gameObject?.transform?.parent;
    for (; t != null; t = t.parent)
    {
      var m = t.GetComponent<RectMask2D>();
      if (m != null && m.IsActive()) return m;
    }
    return null;
  }
}

public class GraphicRaycaster : UIBehaviour
{
  public bool ignoreReversedGraphics { get; set; } = true;
}
