// Stand-in for the engine's Time (headless, draws nothing). The clocks move only when the host runs a
// frame (EngineHost.Tick): scaled time by delta * timeScale, unscaled and "realtime" by delta.
namespace UnityEngine;

public static class Time
{
  static float sTimeScale = 1f;
  static double sRealtime;

  public static float deltaTime { get; private set; }
  public static float unscaledDeltaTime { get; private set; }
  public static float time { get; private set; }
  public static float unscaledTime { get; private set; }
  public static int frameCount { get; private set; }
  public static float fixedDeltaTime { get; set; } = 0.02f;

  public static float realtimeSinceStartup => (float)sRealtime;
  public static double realtimeSinceStartupAsDouble => sRealtime;

  public static float timeScale
  {
    get => sTimeScale;
    set => sTimeScale = value < 0f ? 0f : value;
  }

  internal static void BeginFrame(float delta)
  {
    frameCount++;
    unscaledDeltaTime = delta;
    deltaTime = delta * sTimeScale;
    time += deltaTime;
    unscaledTime += delta;
    sRealtime += delta;
  }
}
