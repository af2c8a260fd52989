// Base of every Zeus popup/panel: shared display and Spine helpers.

using Spine.Unity;
using UnityEngine;

namespace Clone.Runtime.Olympus {

public abstract class Y3_BasePanel : MonoBehaviour
{
	/// <summary>
	/// This is only filled in by Awake, so subclasses that override Awake must call base.Awake to
	/// use it.
	/// </summary>
	protected LuaHost mHost;
	/// <summary>The current game.</summary>
	protected ZeusGame Game => ZeusGame.Current;
	protected virtual void Awake() {
		mHost = LuaHost.Of(this);
	}
	public virtual void ShowUI(bool value) {
		gameObject.SetActive(value);
	}
	/// <summary>The shared Spine animation helpers.</summary>
	public static Spine.TrackEntry PlaySpine(SkeletonGraphic spine, string anim, bool loop) {
		// This returns null for a null skeleton, an empty name, no animation state or an unknown
		// animation; only the last two log a warning. Otherwise it replaces track 0.
		if (spine == null || string.IsNullOrEmpty(anim))
			return null;
		Spine.AnimationState state = spine.AnimationState;
		if (state == null || spine.Skeleton.Data.FindAnimation(anim) == null) {
			UnityEngine.Debug.LogWarning("[Clone zeus] spine " + spine.name + ": no animation '" + anim + "'");
			return null;
		}
		return state.SetAnimation(0, anim, loop);
	}
	public static void StopPlaySpine(SkeletonGraphic spine) {
		if (spine == null || spine.AnimationState == null)
			return;
		spine.AnimationState.ClearTracks();
		// After the tracks are cleared, the setup pose is applied and world transforms are
		// recomputed, so the skeleton shows its rest pose immediately instead of its last frame.
		spine.Skeleton.SetToSetupPose();
		spine.Skeleton.UpdateWorldTransform();
	}
	/// <summary>
	/// Up to three animations are chained on track 0: a2 and a3 are queued behind a1 with their
	/// delays, and an empty a2 or a3 is skipped. Unlike PlaySpine, the names are not looked up
	/// first.
	/// </summary>
	public static void PlaySpine1(SkeletonGraphic ske, string a1, bool loop1, string a2 = null, bool loop2 = false, float delay2 = 0f, string a3 = null, bool loop3 = false, float delay3 = 0f) {
		if (ske == null || string.IsNullOrEmpty(a1))
			return;
		Spine.AnimationState state = ske.AnimationState;
		if (state == null)
			return;
		state.SetAnimation(0, a1, loop1);
		if (!string.IsNullOrEmpty(a2))
			state.AddAnimation(0, a2, loop2, delay2);
		if (!string.IsNullOrEmpty(a3))
			state.AddAnimation(0, a3, loop3, delay3);
	}
	public static string CurrentAnim(SkeletonGraphic ske) {
		Spine.TrackEntry e = ske != null && ske.AnimationState != null ? ske.AnimationState.GetCurrent(0) : null;
		// This returns an empty string when the skeleton is null or track 0 is empty.
		return (e != null && e.Animation != null) ? e.Animation.Name : "";
	}
}
}
