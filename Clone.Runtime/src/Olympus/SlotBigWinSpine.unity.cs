/*
 * Drives the SkeletonAnimation on the same object like a small state machine. Each enable plays
 * the default animation once on track 0 and, if the loop animation exists, queues it to follow. A
 * call with the matching trigger name cuts to the trigger animation with a blend.
 */
using Clone.Core.Slot;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Olympus {
[RequireComponent(typeof(SkeletonAnimation))]
public class SlotBigWinSpine : MonoBehaviour
{
	public string controllerName;
	public string defaultState;
	public string loopState;
	public float loopBlend;
	public float loopExitTime = 1f;
	public string trigger = "xs";
	public string triggerState;
	public float triggerBlend = 0.25f;
	private SkeletonAnimation mSpine;
	/// <summary>
	/// The component is fetched lazily and initialized if it is not yet valid, so OnEnable can play
	/// even before the SkeletonAnimation has set itself up.
	/// </summary>
	SkeletonAnimation Spine {
		get {
			if (mSpine == null)
				mSpine = GetComponent<SkeletonAnimation>();
			if (mSpine != null && !mSpine.valid)
				mSpine.Initialize(false);
			return mSpine;
		}
	}
	void OnEnable() {
		PlayDefault();
	}
	public void PlayDefault() {
		SkeletonAnimation spine = Spine;
		if (spine == null || spine.AnimationState == null || string.IsNullOrEmpty(defaultState))
			return;
		SkeletonData data = spine.Skeleton.Data;
		Spine.Animation def = data.FindAnimation(defaultState);
		if (def == null) {
			Debug.LogWarning("[Clone bigwin] " + controllerName + ": no Spine animation '" + defaultState + "'");
			return;
		}
		TrackEntry e = spine.AnimationState.SetAnimation(0, def, false);
		e.MixDuration = 0f;
		if (!string.IsNullOrEmpty(loopState) && data.FindAnimation(loopState) != null) {
			// The loop starts def.Duration * loopExitTime seconds after the default one starts.
			// For example, a 2s default with loopExitTime 1 hands over at 2s, blending over
			// loopBlend.
			TrackEntry l = spine.AnimationState.AddAnimation(0, loopState, true, def.Duration * loopExitTime);
			l.MixDuration = loopBlend;
		}
		// A zero-length update applies the new track at once, so the first rendered frame already
		// shows the default pose.
		spine.Update(0f);
	}
	public void SetTrigger(string name) {
		// Only the configured trigger name does anything. HideCo in the bar sends "xs", which
		// matches the default value.
		if (name != trigger || string.IsNullOrEmpty(triggerState))
			return;
		SkeletonAnimation spine = Spine;
		if (spine == null || spine.AnimationState == null || spine.Skeleton.Data.FindAnimation(triggerState) == null)
			return;
		TrackEntry e = spine.AnimationState.SetAnimation(0, triggerState, false);
		e.MixDuration = triggerBlend;
	}
	public string CurrentAnimation {
		get {
			TrackEntry e = Spine != null && Spine.AnimationState != null ? Spine.AnimationState.GetCurrent(0) : null;
			return (e != null && e.Animation != null) ? e.Animation.Name : "";
		}
	}
}

}
