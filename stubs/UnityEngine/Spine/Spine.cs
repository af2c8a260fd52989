// Stand-in for the Spine runtime's animation state (headless, draws nothing): tracks of named
// animations with their times. Skeleton data holds no bones; an animation is made on first use by name
// with SkeletonData.DefaultDuration (1 s) unless its duration was given.
using System;
using System.Collections.Generic;

namespace Spine;

public sealed class Animation
{
  public Animation(string name, float duration)
  {
    Name = name;
    Duration = duration;
  }

  public string Name { get; }
  public float Duration { get; set; }
}

public class SkeletonData
{
  /// <summary>Host side: the duration of animations nobody described.</summary>
  public static float DefaultDuration { get; set; } = 1f;

  readonly Dictionary<string, Animation> mAnimations = new Dictionary<string, Animation>();

  public string Name { get; set; } = "";

  /// <summary>The animation of that name (made with the default duration on first use); null for a null name.</summary>
  public Animation FindAnimation(string animationName)
  {
    if (animationName == null) return null;
    if (!mAnimations.TryGetValue(animationName, out var a))
      mAnimations[animationName] = a = new Animation(animationName, DefaultDuration);
    return a;
  }
}

public class Skeleton
{
  public Skeleton(SkeletonData data) => Data = data ?? new SkeletonData();

  public SkeletonData Data { get; }

  public void SetToSetupPose() { }

  public void UpdateWorldTransform() { }
}

public class TrackEntry
{
  internal TrackEntry mNext;
  internal float mStartAfter;

  public Animation Animation { get; internal set; }
  public int TrackIndex { get; internal set; }
  public bool Loop { get; set; }
  public float MixDuration { get; set; } = 0.2f;
  public float Delay { get; set; }
  public float TimeScale { get; set; } = 1f;
  public float TrackTime { get; set; }

  public bool IsComplete => !Loop && Animation != null && TrackTime >= Animation.Duration;

  public override string ToString() => Animation?.Name ?? "<none>";
}

public sealed class AnimationState
{
  static readonly Animation Empty = new Animation("<empty>", 0f);

  readonly SkeletonData mData;
  readonly List<TrackEntry> mTracks = new List<TrackEntry>();

  public AnimationState(SkeletonData data) => mData = data ?? new SkeletonData();

  public float TimeScale { get; set; } = 1f;

  public TrackEntry GetCurrent(int trackIndex) =>
    trackIndex >= 0 && trackIndex < mTracks.Count ? mTracks[trackIndex] : null;

  public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
  {
    var a = mData.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName);
    return SetAnimation(trackIndex, a, loop);
  }

  public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
  {
    if (animation == null) throw new ArgumentNullException(nameof(animation));
    var e = new TrackEntry { Animation = animation, Loop = loop, TrackIndex = trackIndex };
    Put(trackIndex, e);
    return e;
  }

  /// <summary>Queues after the last entry of the track; a delay of 0 or less counts from that entry's end.</summary>
  public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
  {
    var a = mData.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName);
    var e = new TrackEntry { Animation = a, Loop = loop, TrackIndex = trackIndex, Delay = delay };
    var last = GetCurrent(trackIndex);
    if (last == null)
    {
      Put(trackIndex, e);
      return e;
    }
    while (last.mNext != null) last = last.mNext;
    e.mStartAfter = delay <= 0f ? Math.Max(0f, last.Animation.Duration + delay) : delay;
    last.mNext = e;
    return e;
  }

  public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
  {
    var e = SetAnimation(trackIndex, Empty, false);
    e.MixDuration = mixDuration;
    return e;
  }

  public void ClearTrack(int trackIndex)
  {
    if (trackIndex >= 0 && trackIndex < mTracks.Count) mTracks[trackIndex] = null;
  }

  public void ClearTracks() => mTracks.Clear();

  /// <summary>Advances the track times; a queued entry takes over when its start time is reached.</summary>
  public void Update(float delta)
  {
    for (int i = 0; i < mTracks.Count; i++)
    {
      var e = mTracks[i];
      if (e == null) continue;
      e.TrackTime += delta * TimeScale * e.TimeScale;
      while (e.mNext != null && e.TrackTime >= e.mNext.mStartAfter)
      {
        var next = e.mNext;
        next.TrackTime = e.TrackTime - next.mStartAfter;
        mTracks[i] = e = next;
      }
    }
  }

  void Put(int index, TrackEntry e)
  {
    while (mTracks.Count <= index) mTracks.Add(null);
    mTracks[index] = e;
  }
}
