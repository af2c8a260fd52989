// Stand-in for the engine's renderers and sprite mask (headless, draws nothing): sorting values, material
// and sprite are kept as data.
namespace UnityEngine;

public class Renderer : Component
{
  public bool enabled { get; set; } = true;
  public int sortingOrder { get; set; }
  public int sortingLayerID { get; set; }
  public string sortingLayerName { get; set; } = "Default";
  public Material material { get; set; }
  public Material sharedMaterial { get => material; set => material = value; }
}

public class MeshRenderer : Renderer { }

public sealed class SpriteRenderer : Renderer
{
  public Sprite sprite { get; set; }
  public Color color { get; set; } = Color.white;
}

public sealed class SpriteMask : Renderer
{
  public int frontSortingOrder { get; set; }
  public int backSortingOrder { get; set; }
  public Sprite sprite { get; set; }
}
