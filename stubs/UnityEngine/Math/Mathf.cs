// Stand-in for the engine's Mathf and Random helpers (headless, draws nothing).
using System;

namespace UnityEngine;

public static class Mathf
{
  public const float PI = 3.14159274f;
  public const float Infinity = float.PositiveInfinity;
  public const float NegativeInfinity = float.NegativeInfinity;
  public const float Deg2Rad = PI / 180f;
  public const float Rad2Deg = 180f / PI;
  public static readonly float Epsilon = float.Epsilon;

  public static float Sin(float f) => MathF.Sin(f);
  public static float Cos(float f) => MathF.Cos(f);
  public static float Tan(float f) => MathF.Tan(f);
  public static float Atan2(float y, float x) => MathF.Atan2(y, x);
  public static float Sqrt(float f) => MathF.Sqrt(f);
  public static float Pow(float f, float p) => MathF.Pow(f, p);
  public static float Exp(float power) => MathF.Exp(power);
  public static float Log(float f) => MathF.Log(f);
  public static float Log10(float f) => MathF.Log10(f);
  public static float Abs(float f) => MathF.Abs(f);
  public static int Abs(int value) => Math.Abs(value);
  public static float Sign(float f) => f >= 0f ? 1f : -1f;

  public static float Min(float a, float b) => a < b ? a : b;
  public static int Min(int a, int b) => a < b ? a : b;
  public static float Max(float a, float b) => a > b ? a : b;
  public static int Max(int a, int b) => a > b ? a : b;

  public static float Min(params float[] values)
  {
    if (values.Length == 0) return 0f;
    float m = values[0];
    foreach (var v in values) if (v < m) m = v;
    return m;
  }

  public static float Max(params float[] values)
  {
    if (values.Length == 0) return 0f;
    float m = values[0];
    foreach (var v in values) if (v > m) m = v;
    return m;
  }

  public static float Floor(float f) => MathF.Floor(f);
  public static float Ceil(float f) => MathF.Ceiling(f);
  public static float Round(float f) => MathF.Round(f);
  public static int FloorToInt(float f) => (int)MathF.Floor(f);
  public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
  public static int RoundToInt(float f) => (int)MathF.Round(f);

  public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
  public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
  public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

  public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
  public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
  public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

  public static float MoveTowards(float current, float target, float maxDelta) =>
    Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;

  public static float SmoothStep(float from, float to, float t)
  {
    t = Clamp01(t);
    t = -2f * t * t * t + 3f * t * t;
    return to * t + from * (1f - t);
  }

  public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

  public static float PingPong(float t, float length)
  {
    t = Repeat(t, length * 2f);
    return length - Abs(t - length);
  }

  public static bool Approximately(float a, float b) =>
    Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f);
}

public static class Random
{
  /// <summary>
  /// NextDouble stays below 1, so value and float Range never return 1 or max here, while Unity's
  /// ranges include them.
  /// </summary>
  static System.Random sRandom = new System.Random();

  /// <summary>
  /// Seeds System.Random, so a seed gives a different sequence than the same seed does in Unity.
  /// </summary>
  public static void InitState(int seed) => sRandom = new System.Random(seed);

  /// <summary>A float in [0, 1].</summary>
  public static float value => (float)sRandom.NextDouble();

  /// <summary>A float in [min, max].</summary>
  public static float Range(float min, float max) => min + (max - min) * (float)sRandom.NextDouble();

  /// <summary>An int in [min, max) (min when max &lt;= min).</summary>
  public static int Range(int min, int max) => max <= min ? min : sRandom.Next(min, max);
}
