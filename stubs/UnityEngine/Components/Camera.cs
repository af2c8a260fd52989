// Stand-in for the engine's Camera (headless, draws nothing): Render() does nothing; screen/world
// conversions use a plain orthographic mapping centred on the camera.
using System.Collections.Generic;

namespace UnityEngine;

public sealed class Camera : Behaviour
{
  static readonly List<Camera> sAll = new List<Camera>();

  public Camera() => sAll.Add(this);

  /// <summary>The first enabled camera tagged MainCamera (or, failing that, any live camera).</summary>
  public static Camera main
  {
    get
    {
      Camera any = null;
      foreach (var c in allCameras)
      {
        if (c.tag == "MainCamera") return c;
        any ??= c;
      }
      return any;
    }
  }

  public static Camera[] allCameras
  {
    get
    {
      sAll.RemoveAll(c => c == null);
      return sAll.FindAll(c => c.gameObject != null && c.gameObject.activeInHierarchy && c.enabled).ToArray();
    }
  }

  public float depth { get; set; }
  public RenderTexture targetTexture { get; set; }
  public int cullingMask { get; set; } = -1;
  public bool allowHDR { get; set; }
  public bool allowMSAA { get; set; }
  public bool orthographic { get; set; } = true;
  public float orthographicSize { get; set; } = 5f;
  public Color backgroundColor { get; set; } = Color.black;

  public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
  public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

  public void Render() { }

  float UnitsPerPixel => orthographicSize * 2f / Mathf.Max(1, pixelHeight);

  public Vector3 WorldToScreenPoint(Vector3 position)
  {
    var c = transform.position;
    float k = UnitsPerPixel;
    return new Vector3((position.x - c.x) / k + pixelWidth / 2f, (position.y - c.y) / k + pixelHeight / 2f, position.z - c.z);
  }

  public Vector3 ScreenToWorldPoint(Vector3 position)
  {
    var c = transform.position;
    float k = UnitsPerPixel;
    return new Vector3((position.x - pixelWidth / 2f) * k + c.x, (position.y - pixelHeight / 2f) * k + c.y, position.z + c.z);
  }
}
