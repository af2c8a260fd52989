// Stand-in for the engine's VideoPlayer (headless, plays and draws nothing). Prepare() completes on the
// next frame; a playing video runs for `length` seconds of unscaled time (0 unless the host sets
// VideoPlayer.DefaultLength), then raises loopPointReached and stops, or starts over when looping.
// With sendFrameReadyEvents, frameReady fires once per frame while playing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video;

public enum VideoSource
{
  VideoClip = 0,
  Url = 1,
}

public enum VideoRenderMode
{
  CameraFarPlane = 0,
  CameraNearPlane = 1,
  RenderTexture = 2,
  MaterialOverride = 3,
  APIOnly = 4,
}

public enum VideoAspectRatio
{
  NoScaling = 0,
  FitVertically = 1,
  FitHorizontally = 2,
  FitInside = 3,
  FitOutside = 4,
  Stretch = 5,
}

public enum VideoAudioOutputMode
{
  None = 0,
  AudioSource = 1,
  Direct = 2,
  APIOnly = 3,
}

public sealed class VideoPlayer : Behaviour
{
  public delegate void EventHandler(VideoPlayer source);
  public delegate void ErrorEventHandler(VideoPlayer source, string message);
  public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

  /// <summary>Host side: how long every video lasts, in seconds.</summary>
  public static double DefaultLength { get; set; }

  static readonly List<VideoPlayer> sActive = new List<VideoPlayer>();

  string mUrl = "";
  bool mPlaying, mPreparing;
  double mStartedAt;
  long mFrame;

  public event EventHandler loopPointReached;
  public event EventHandler prepareCompleted;
  public event ErrorEventHandler errorReceived;
  public event FrameReadyEventHandler frameReady;

  public VideoSource source { get; set; }
  public VideoRenderMode renderMode { get; set; }
  public VideoAspectRatio aspectRatio { get; set; }
  public VideoAudioOutputMode audioOutputMode { get; set; }
  public RenderTexture targetTexture { get; set; }
  public bool playOnAwake { get; set; } = true;
  public bool waitForFirstFrame { get; set; } = true;
  public bool sendFrameReadyEvents { get; set; }
  public bool isLooping { get; set; }
  public bool isPrepared { get; private set; }
  public bool isPlaying => mPlaying;
  public double length => DefaultLength;

  public string url
  {
    get => mUrl;
    set
    {
      value ??= "";
      if (value == mUrl) return;
      mUrl = value;
      isPrepared = false;
    }
  }

  public double time
  {
    get => mPlaying ? Math.Min(Time.realtimeSinceStartupAsDouble - mStartedAt, Math.Max(length, 0)) : 0;
    set => mStartedAt = Time.realtimeSinceStartupAsDouble - value;
  }

  public void Prepare()
  {
    if (isPrepared || mPreparing) return;
    mPreparing = true;
    Track();
  }

  public void Play()
  {
    if (string.IsNullOrEmpty(mUrl) && source == VideoSource.Url)
    {
      errorReceived?.Invoke(this, "no url");
      return;
    }
    if (!isPrepared) Prepare();
    mPlaying = true;
    mStartedAt = Time.realtimeSinceStartupAsDouble;
    Track();
  }

  /// <summary>
  /// Unity's Pause keeps the position. Here time reads 0 once paused, and the next Play starts over
  /// from 0.
  /// </summary>
  public void Pause() => mPlaying = false;

  public void Stop()
  {
    mPlaying = false;
    mPreparing = false;
    isPrepared = false;
  }

  void Track()
  {
    if (!sActive.Contains(this)) sActive.Add(this);
  }

  // Called once per frame by EngineHost.Tick.
  internal static void TickAll()
  {
    foreach (var p in sActive.ToArray())
    {
      if (p == null || !p.isActiveAndEnabled)
      {
        sActive.Remove(p);
        continue;
      }
      try
      {
        p.Step();
      }
      catch (Exception e)
      {
        Debug.LogException(e);
      }
      if (!p.mPlaying && !p.mPreparing) sActive.Remove(p);
    }
  }

  void Step()
  {
    if (mPreparing)
    {
      mPreparing = false;
      isPrepared = true;
      prepareCompleted?.Invoke(this);
      if (mPlaying) mStartedAt = Time.realtimeSinceStartupAsDouble;
      return;
    }
    if (!mPlaying) return;
    if (sendFrameReadyEvents) frameReady?.Invoke(this, mFrame++);
    if (Time.realtimeSinceStartupAsDouble - mStartedAt < length) return;
    if (isLooping) mStartedAt = Time.realtimeSinceStartupAsDouble;
    else mPlaying = false;
    loopPointReached?.Invoke(this);
  }
}
