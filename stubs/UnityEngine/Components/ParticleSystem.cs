// Stand-in for the engine's ParticleSystem (headless, draws nothing): it emits no particles; the main
// module values and any particles or custom data set by scripts are kept as data.
using System.Collections.Generic;

namespace UnityEngine;

public enum ParticleSystemSimulationSpace
{
  Local = 0,
  World = 1,
  Custom = 2,
}

public enum ParticleSystemCustomData
{
  Custom1 = 0,
  Custom2 = 1,
}

public sealed class ParticleSystem : Component
{
  internal int mMaxParticles = 1000;
  internal ParticleSystemSimulationSpace mSpace;
  internal MinMaxCurve mStartSize = new MinMaxCurve(1f);
  Particle[] mParticles = new Particle[0];
  readonly Dictionary<ParticleSystemCustomData, List<Vector4>> mCustom = new Dictionary<ParticleSystemCustomData, List<Vector4>>();

  public bool isPlaying { get; private set; }
  public bool isStopped => !isPlaying;
  public int particleCount => mParticles.Length;

  public MainModule main => new MainModule(this);

  public void Play() => isPlaying = true;
  public void Play(bool withChildren) => isPlaying = true;
  public void Stop() => isPlaying = false;
  public void Stop(bool withChildren) => isPlaying = false;
  /// <summary>
  /// Unity reports a paused system as neither playing nor stopped. Here isStopped becomes true.
  /// </summary>
  public void Pause() => isPlaying = false;

  public void Clear()
  {
    mParticles = new Particle[0];
    mCustom.Clear();
  }

  public void Clear(bool withChildren) => Clear();

  public int GetParticles(Particle[] particles)
  {
    if (particles == null) return 0;
    int n = System.Math.Min(particles.Length, mParticles.Length);
    System.Array.Copy(mParticles, particles, n);
    return n;
  }

  public void SetParticles(Particle[] particles, int size)
  {
    size = System.Math.Max(0, System.Math.Min(size, particles?.Length ?? 0));
    mParticles = new Particle[size];
    if (size > 0) System.Array.Copy(particles, mParticles, size);
  }

  public int GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
  {
    customData.Clear();
    if (mCustom.TryGetValue(streamIndex, out var data)) customData.AddRange(data);
    while (customData.Count < mParticles.Length) customData.Add(Vector4.zero);
    return customData.Count;
  }

  public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex) =>
    mCustom[streamIndex] = new List<Vector4>(customData);

  /// <summary>A view onto the system's main settings (writes go to the system).</summary>
  public struct MainModule
  {
    readonly ParticleSystem mSystem;

    internal MainModule(ParticleSystem system) => mSystem = system;

    public int maxParticles
    {
      get => mSystem.mMaxParticles;
      set => mSystem.mMaxParticles = value;
    }

    public ParticleSystemSimulationSpace simulationSpace
    {
      get => mSystem.mSpace;
      set => mSystem.mSpace = value;
    }

    public MinMaxCurve startSize
    {
      get => mSystem.mStartSize;
      set => mSystem.mStartSize = value;
    }
  }

  public struct MinMaxCurve
  {
    public float constant;

    public MinMaxCurve(float constant) => this.constant = constant;

    public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
  }

  public struct Particle
  {
    public Vector3 position { get; set; }
    public float remainingLifetime { get; set; }
    public float startLifetime { get; set; }
    public Vector3 velocity { get; set; }
    public float startSize { get; set; }
  }
}
