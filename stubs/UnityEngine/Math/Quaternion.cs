// Stand-in for the engine's Quaternion value type (headless, draws nothing). Euler angles follow the
// engine's convention: degrees, applied Z first, then X, then Y.
using System;

namespace UnityEngine;

public struct Quaternion : IEquatable<Quaternion>
{
  public float x;
  public float y;
  public float z;
  public float w;

  public Quaternion(float x, float y, float z, float w)
  {
    this.x = x;
    this.y = y;
    this.z = z;
    this.w = w;
  }

  public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

  public static Quaternion AngleAxis(float angle, Vector3 axis)
  {
    axis = axis.normalized;
    float h = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
    return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
  }

  public static Quaternion Euler(float x, float y, float z) =>
    AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

  public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

  public Vector3 eulerAngles
  {
    get
    {
      float m12 = 2f * (y * z - w * x);
      float ex, ey, ez;
      if (MathF.Abs(m12) < 0.99999f)
      {
        ex = MathF.Asin(-m12);
        ey = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
        ez = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
      }
      else
      {
        ex = MathF.PI * 0.5f * -MathF.Sign(m12);
        ey = MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
        ez = 0f;
      }
      return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
    }
    set => this = Euler(value);
  }

  static float Wrap(float deg)
  {
    deg %= 360f;
    return deg < 0f ? deg + 360f : deg;
  }

  public static Quaternion Inverse(Quaternion q)
  {
    float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
    if (n <= 0f) return identity;
    return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
  }

  public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

  public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
  {
    t = Mathf.Clamp01(t);
    if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
    var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
    float n = MathF.Sqrt(Dot(q, q));
    return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
  }

  /// <summary>
  /// Normalised linear interpolation here: the ends and midpoint match Unity's Slerp, but between
  /// them the angle does not grow evenly with t.
  /// </summary>
  public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Lerp(a, b, t);

  public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
    a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
    a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
    a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
    a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

  public static Vector3 operator *(Quaternion q, Vector3 v)
  {
    // v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
    var u = new Vector3(q.x, q.y, q.z);
    var t = Vector3.Cross(u, v) * 2f;
    return v + t * q.w + Vector3.Cross(u, t);
  }

  public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
  public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

  public bool Equals(Quaternion o) => x == o.x && y == o.y && z == o.z && w == o.w;
  public override bool Equals(object other) => other is Quaternion q && Equals(q);
  public override int GetHashCode() => HashCode.Combine(x, y, z, w);
  public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
}
