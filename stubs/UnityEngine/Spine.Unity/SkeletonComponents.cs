// Stand-in for spine-unity's skeleton components (headless, draws nothing): each holds a Skeleton and an
// AnimationState (see Spine/Spine.cs) that advance with the frame's delta time; no data file is read.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity;

public class SkeletonDataAsset : ScriptableObject
{
  SkeletonData mData;

  public SkeletonData GetSkeletonData(bool quiet) => mData ??= new SkeletonData { Name = name };
}

/// <summary>A skeleton drawn by a mesh renderer.</summary>
public class SkeletonRenderer : MonoBehaviour
{
  public SkeletonDataAsset skeletonDataAsset;
  public string initialSkinName = "";
  public bool valid;

  protected Skeleton skeleton;

  public Skeleton Skeleton
  {
    get
    {
      Initialize(false);
      return skeleton;
    }
  }

  public virtual void Initialize(bool overwrite)
  {
    if (valid && !overwrite) return;
    skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData());
    valid = true;
  }

  public virtual void ClearState() => skeleton?.SetToSetupPose();
}

public class SkeletonAnimation : SkeletonRenderer
{
  Spine.AnimationState mState;

  public string AnimationName { get; set; }
  public bool loop;
  public float timeScale = 1f;

  public Spine.AnimationState AnimationState
  {
    get
    {
      Initialize(false);
      return mState;
    }
  }

  public override void Initialize(bool overwrite)
  {
    if (valid && !overwrite) return;
    base.Initialize(overwrite);
    mState = new Spine.AnimationState(skeleton.Data);
  }

  /// <summary>Advances the animation by <paramref name="deltaTime"/> seconds.</summary>
  public virtual void Update(float deltaTime)
  {
    if (!valid) return;
    mState.Update(deltaTime * timeScale);
  }

  void Update() => Update(Time.deltaTime);
}

/// <summary>A skeleton drawn as a UI graphic.</summary>
public class SkeletonGraphic : MaskableGraphic
{
  public SkeletonDataAsset skeletonDataAsset;
  public string startingAnimation = "";
  public bool startingLoop;
  public float timeScale = 1f;
  public bool freeze;

  Skeleton mSkeleton;
  Spine.AnimationState mState;

  public bool IsValid => mSkeleton != null;

  public Skeleton Skeleton
  {
    get
    {
      Initialize(false);
      return mSkeleton;
    }
  }

  public Spine.AnimationState AnimationState
  {
    get
    {
      Initialize(false);
      return mState;
    }
  }

  public void Initialize(bool overwrite)
  {
    if (IsValid && !overwrite) return;
    var data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData();
    mSkeleton = new Skeleton(data);
    mState = new Spine.AnimationState(data);
    if (!string.IsNullOrEmpty(startingAnimation)) mState.SetAnimation(0, startingAnimation, startingLoop);
  }

  /// <summary>Drops the skeleton and its state; the next use makes new ones.</summary>
  public void Clear()
  {
    mSkeleton = null;
    mState = null;
  }

  public virtual void Update(float deltaTime)
  {
    if (freeze || !IsValid) return;
    mState.Update(deltaTime * timeScale);
  }

  void Update() => Update(Time.deltaTime);
}
