// Stand-in for the engine's legacy Animation component and its clips (headless, draws nothing): playing
// only records which clip is current and its time; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine;

public enum WrapMode
{
  Default = 0,
  Once = 1,
  Clamp = 1,
  Loop = 2,
  PingPong = 4,
  ClampForever = 8,
}

public sealed class AnimationClip : Object
{
  public float length { get; set; } = 1f;
  public WrapMode wrapMode { get; set; }
  public bool legacy { get; set; } = true;
}

public sealed class AnimationState
{
  internal AnimationState(AnimationClip clip, string name)
  {
    this.clip = clip;
    this.name = name;
  }

  public AnimationClip clip { get; }
  public string name { get; }
  public float length => clip != null ? clip.length : 0f;
  public float time { get; set; }
  public float speed { get; set; } = 1f;
  public WrapMode wrapMode { get; set; }
  public bool enabled { get; set; }

  public float normalizedTime
  {
    get => length > 0f ? time / length : 0f;
    set => time = value * length;
  }
}

public sealed class Animation : Behaviour
{
  readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

  /// <summary>The default clip.</summary>
  public AnimationClip clip { get; set; }

  /// <summary>Clips this component holds besides the default one.</summary>
  public List<AnimationClip> clips = new List<AnimationClip>();

  public bool playAutomatically { get; set; } = true;
  public WrapMode wrapMode { get; set; }
  public bool isPlaying { get; private set; }

  public AnimationState this[string name] => State(name);

  AnimationState State(string name)
  {
    if (name == null) return null;
    if (mStates.TryGetValue(name, out var s)) return s;
    var c = GetClip(name);
    if (c == null) return null;
    return mStates[name] = new AnimationState(c, name);
  }

  public AnimationClip GetClip(string name)
  {
    if (clip != null && clip.name == name) return clip;
    foreach (var c in clips)
      if (c != null && c.name == name) return c;
    return null;
  }

  public void AddClip(AnimationClip c, string newName)
  {
    if (c == null) return;
    c.name = newName;
    clips.Add(c);
  }

  public bool Play() => clip != null && Play(clip.name);

  public bool Play(string animation)
  {
    var s = State(animation);
    if (s == null) return false;
    foreach (var other in mStates.Values) other.enabled = false;
    s.enabled = true;
    s.time = 0f;
    isPlaying = true;
    return true;
  }

  /// <summary>
  /// Unity fades over fadeLength. This stub switches at once, as Play does.
  /// </summary>
  public void CrossFade(string animation, float fadeLength) => Play(animation);

  public void Stop()
  {
    foreach (var s in mStates.Values)
    {
      s.enabled = false;
      s.time = 0f;
    }
    isPlaying = false;
  }

  /// <summary>
  /// Unity applies the current states to the object. This stub does nothing.
  /// </summary>
  public void Sample() { }
}

public class AnimationCurve
{
  public Keyframe[] keys;

  public AnimationCurve(params Keyframe[] keys) => this.keys = keys ?? new Keyframe[0];

  public int length => keys?.Length ?? 0;

  /// <summary>Linear interpolation between the keys (clamped at the ends).</summary>
  public float Evaluate(float time)
  {
    if (keys == null || keys.Length == 0) return 0f;
    if (time <= keys[0].time) return keys[0].value;
    for (int i = 1; i < keys.Length; i++)
      if (time <= keys[i].time)
      {
        var a = keys[i - 1];
        var b = keys[i];
        float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f;
        return Mathf.LerpUnclamped(a.value, b.value, t);
      }
    return keys[keys.Length - 1].value;
  }
}

public struct Keyframe
{
  public float time;
  public float value;

  public Keyframe(float time, float value)
  {
    this.time = time;
    this.value = value;
  }
}
