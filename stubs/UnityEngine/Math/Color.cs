// Stand-in for the engine's Color and Color32 value types (headless, draws nothing).
using System;

namespace UnityEngine;

public struct Color : IEquatable<Color>
{
  public float r;
  public float g;
  public float b;
  public float a;

  public Color(float r, float g, float b, float a)
  {
    this.r = r;
    this.g = g;
    this.b = b;
    this.a = a;
  }

  public Color(float r, float g, float b) : this(r, g, b, 1f) { }

  public static Color white => new Color(1f, 1f, 1f, 1f);
  public static Color black => new Color(0f, 0f, 0f, 1f);
  public static Color red => new Color(1f, 0f, 0f, 1f);
  public static Color green => new Color(0f, 1f, 0f, 1f);
  public static Color blue => new Color(0f, 0f, 1f, 1f);
  public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
  public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
  public static Color grey => gray;
  public static Color clear => new Color(0f, 0f, 0f, 0f);

  public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));

  public static Color LerpUnclamped(Color a, Color b, float t) =>
    new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

  public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
  {
    float max = MathF.Max(rgb.r, MathF.Max(rgb.g, rgb.b));
    float min = MathF.Min(rgb.r, MathF.Min(rgb.g, rgb.b));
    float d = max - min;
    V = max;
    S = max > 0f ? d / max : 0f;
    if (d <= 0f)
    {
      H = 0f;
      return;
    }
    float h;
    if (max == rgb.r) h = (rgb.g - rgb.b) / d;
    else if (max == rgb.g) h = 2f + (rgb.b - rgb.r) / d;
    else h = 4f + (rgb.r - rgb.g) / d;
    h /= 6f;
    H = h < 0f ? h + 1f : h;
  }

  public static Color HSVToRGB(float H, float S, float V)
  {
    if (S <= 0f) return new Color(V, V, V, 1f);
    float h = (H - MathF.Floor(H)) * 6f;
    int i = (int)MathF.Floor(h);
    float f = h - i, p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
    return (i % 6) switch
    {
      0 => new Color(V, t, p),
      1 => new Color(q, V, p),
      2 => new Color(p, V, t),
      3 => new Color(p, q, V),
      4 => new Color(t, p, V),
      _ => new Color(V, p, q),
    };
  }

  public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
  public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
  public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
  public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
  public static Color operator *(float d, Color x) => x * d;
  public static Color operator /(Color x, float d) => new Color(x.r / d, x.g / d, x.b / d, x.a / d);

  /// <summary>
  /// Compares each channel exactly here; Unity compares colors approximately, so a tiny float
  /// difference still counts as equal there.
  /// </summary>
  public static bool operator ==(Color x, Color y) => x.Equals(y);
  public static bool operator !=(Color x, Color y) => !x.Equals(y);

  public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
  public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

  public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
  public override bool Equals(object other) => other is Color c && Equals(c);
  public override int GetHashCode() => HashCode.Combine(r, g, b, a);
  public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public struct Color32
{
  public byte r;
  public byte g;
  public byte b;
  public byte a;

  public Color32(byte r, byte g, byte b, byte a)
  {
    this.r = r;
    this.g = g;
    this.b = b;
    this.a = a;
  }

  static byte ToByte(float f) => (byte)MathF.Round(Mathf.Clamp01(f) * 255f);

  public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
  public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

  public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}
