// Stand-in for the engine's audio (headless, plays nothing): clips are blank, sources only keep their
// settings and a playing flag.
namespace UnityEngine;

public sealed class AudioClip : Object
{
  internal AudioClip() { }

  public float length { get; set; } = 1f;
  public int samples => (int)(length * frequency);
  public int frequency { get; set; } = 44100;
  public int channels { get; set; } = 2;
}

public sealed class AudioSource : Behaviour
{
  bool mPlaying, mPaused;
  float mStartedAt, mPausedAt;

  public AudioClip clip { get; set; }
  public float volume { get; set; } = 1f;
  public float pitch { get; set; } = 1f;
  public bool loop { get; set; }
  public bool mute { get; set; }
  public bool playOnAwake { get; set; } = true;
  public bool bypassEffects { get; set; }
  public float dopplerLevel { get; set; } = 1f;
  public float spatialBlend { get; set; }

  /// <summary>Seconds into the clip (unscaled time since Play).</summary>
  public float time
  {
    get => mPaused ? mPausedAt : mPlaying ? Time.unscaledTime - mStartedAt : 0f;
    set => mStartedAt = Time.unscaledTime - value;
  }

  /// <summary>True from Play until the clip's length has passed (always, when looping), unless paused or stopped.</summary>
  public bool isPlaying =>
    mPlaying && !mPaused && clip != null && (loop || Time.unscaledTime - mStartedAt < clip.length);

  public void Play()
  {
    mPlaying = true;
    mPaused = false;
    mStartedAt = Time.unscaledTime;
  }

  public void PlayDelayed(float delay)
  {
    Play();
    mStartedAt += delay;
  }

  public void Stop()
  {
    mPlaying = false;
    mPaused = false;
  }

  public void Pause()
  {
    if (!mPlaying || mPaused) return;
    mPausedAt = time;
    mPaused = true;
  }

  public void UnPause()
  {
    if (!mPaused) return;
    mPaused = false;
    mStartedAt = Time.unscaledTime - mPausedAt;
  }
}

public sealed class AudioListener : Behaviour
{
  public static float volume { get; set; } = 1f;
  public static bool pause { get; set; }
}
