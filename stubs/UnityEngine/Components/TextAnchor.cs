// Stand-in for the engine's TextAnchor and UIVertex value types (headless, draws nothing).
namespace UnityEngine;

public enum TextAnchor
{
  UpperLeft = 0,
  UpperCenter = 1,
  UpperRight = 2,
  MiddleLeft = 3,
  MiddleCenter = 4,
  MiddleRight = 5,
  LowerLeft = 6,
  LowerCenter = 7,
  LowerRight = 8,
}

public struct UIVertex
{
  public Vector3 position;
  public Vector3 normal;
  public Vector4 tangent;
  public Color32 color;
  public Vector4 uv0;
  public Vector4 uv1;
}
