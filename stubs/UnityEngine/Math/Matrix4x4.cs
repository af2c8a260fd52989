// Stand-in for the engine's Matrix4x4 value type (headless, draws nothing). Fields are named
// m<row><column>.
using System;

namespace UnityEngine;

public struct Matrix4x4
{
  public float m00, m10, m20, m30;
  public float m01, m11, m21, m31;
  public float m02, m12, m22, m32;
  public float m03, m13, m23, m33;

  public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

  public static Matrix4x4 zero => new Matrix4x4();

  /// <summary>
  /// Read-only here; Unity's indexer can also be assigned.
  /// </summary>
  public float this[int row, int column]
  {
    get => column switch
    {
      0 => row switch { 0 => m00, 1 => m10, 2 => m20, 3 => m30, _ => throw new IndexOutOfRangeException() },
      1 => row switch { 0 => m01, 1 => m11, 2 => m21, 3 => m31, _ => throw new IndexOutOfRangeException() },
      2 => row switch { 0 => m02, 1 => m12, 2 => m22, 3 => m32, _ => throw new IndexOutOfRangeException() },
      3 => row switch { 0 => m03, 1 => m13, 2 => m23, 3 => m33, _ => throw new IndexOutOfRangeException() },
      _ => throw new IndexOutOfRangeException(),
    };
  }

  /// <summary>Translation * rotation * scale.</summary>
  public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
  {
    float x = q.x, y = q.y, z = q.z, w = q.w;
    var m = new Matrix4x4
    {
      m00 = (1f - 2f * (y * y + z * z)) * s.x, m01 = 2f * (x * y - w * z) * s.y, m02 = 2f * (x * z + w * y) * s.z,
      m10 = 2f * (x * y + w * z) * s.x, m11 = (1f - 2f * (x * x + z * z)) * s.y, m12 = 2f * (y * z - w * x) * s.z,
      m20 = 2f * (x * z - w * y) * s.x, m21 = 2f * (y * z + w * x) * s.y, m22 = (1f - 2f * (x * x + y * y)) * s.z,
      m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f,
    };
    return m;
  }

  public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
  {
    var r = new Matrix4x4();
    for (int i = 0; i < 4; i++)
      for (int j = 0; j < 4; j++)
      {
        float v = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
        r.Set(i, j, v);
      }
    return r;
  }

  public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
    m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
    m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
    m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
    m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);

  public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
    m00 * p.x + m01 * p.y + m02 * p.z + m03,
    m10 * p.x + m11 * p.y + m12 * p.z + m13,
    m20 * p.x + m21 * p.y + m22 * p.z + m23);

  void Set(int row, int column, float v)
  {
    switch (row * 4 + column)
    {
      case 0: m00 = v; break;
      case 1: m01 = v; break;
      case 2: m02 = v; break;
      case 3: m03 = v; break;
      case 4: m10 = v; break;
      case 5: m11 = v; break;
      case 6: m12 = v; break;
      case 7: m13 = v; break;
      case 8: m20 = v; break;
      case 9: m21 = v; break;
      case 10: m22 = v; break;
      case 11: m23 = v; break;
      case 12: m30 = v; break;
      case 13: m31 = v; break;
      case 14: m32 = v; break;
      default: m33 = v; break;
    }
  }
}
