/*
 * Supports particle effects shown inside canvas windows. ParticlesAnimatorStart holds back an
 * animator's first play until its object's Start. ParticlesClippableRenderers registers with the
 * nearest RectMask2D and writes that mask's world-space rectangle into renderer materials.
 * ParticlesIncrementSorter computes a base sorting order by walking up through parent sorters to a
 * canvas, sorting group or window root depth. ParticlesSortOrigin adds its own offset to that base
 * on each LateUpdate, or registers once with the window's root sorter. The static sGroupsDirty
 * flag lets many instances batch their sorting-group changes into one global refresh per frame.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Clone.Runtime
{
    /// <summary>Holds back the first play of an animator that drives particle systems until the animator's object has started.</summary>
    public class ParticlesAnimatorStart : MonoBehaviour
    {
        /// <summary>
        /// Set in Start; until then DeferFirstPlay keeps telling callers to wait.
        /// </summary>
        bool mStarted;

        /// <summary>
        /// Returns true when the caller should not play yet. The first call on an animator with a
        /// particle system anywhere below it (inactive ones included) adds this component and
        /// returns true. Later calls return true only until that component's Start has run. An
        /// animator without particles gets false and no component.
        /// </summary>
        public static bool DeferFirstPlay(CloneAnimator animator)
        {
            var existing = animator.GetComponent<ParticlesAnimatorStart>();
            if (existing != null) return !existing.mStarted;
            if (animator.GetComponentInChildren<ParticleSystem>(true) == null) return false;
            animator.gameObject.AddComponent<ParticlesAnimatorStart>();
            return true;
        }

        void Start()
        {
            // Set before the play below, so any DeferFirstPlay call from here on returns false.
            mStarted = true;
            var animator = GetComponent<CloneAnimator>();
            // Plays the default state only when no state has been set since, so a state chosen
            // before Start is kept.
            if (animator != null && animator.isActiveAndEnabled && !string.IsNullOrEmpty(animator.defaultState) && string.IsNullOrEmpty(animator.CurrentState))
                animator.Play(animator.defaultState, 0f);
        }
    }

    /// <summary>Marks a hierarchy whose particle sorters work outside a window.</summary>
    public class ParticlesBaseSorter : MonoBehaviour
    {
    }

    /// <summary>Switches objects on or off when the button on the same object is clicked.</summary>
    public class ParticlesButtonEffects : MonoBehaviour
    {
        /// <summary>
        /// Serializable so the list entries can be edited in the Unity inspector.
        /// </summary>
        [Serializable]
        public struct Call
        {
            public GameObject target;
            public bool value;
        }

        public List<Call> calls = new List<Call>();

        void Awake()
        {
            var button = GetComponent<Button>();
            // Without a Button on this object, Run only happens when it is called directly.
            if (button != null) button.onClick.AddListener(new UnityAction(Run));
        }

        public void Run()
        {
            // Entries apply in list order, so when one target is listed twice the last entry wins.
            foreach (var call in calls)
            {
                if (call.target != null) call.target.SetActive(call.value);
            }
        }
    }

    /// <summary>Lets plain renderers take part in the clipping of the nearest <see cref="RectMask2D"/>.</summary>
    public class ParticlesClippableRenderers : MonoBehaviour, IClippable
    {
        public Renderer[] renderers;
        /// <summary>
        /// The mask this component is currently registered with; UpdateParentClip replaces it.
        /// </summary>
        public RectMask2D mask;
        public bool clippable = true;

        /// <summary>
        /// Null when the transform is not a RectTransform, because of the as cast.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform;
        GameObject IClippable.gameObject => gameObject;

        /// <summary>
        /// Both hooks re-resolve the mask. During OnDisable isActiveAndEnabled is false, so the
        /// component unregisters.
        /// </summary>
        protected void OnEnable() { UpdateParentClip(); }
        protected void OnDisable() { UpdateParentClip(); }

        public void SetClipRect(Rect clipRect, bool validRect)
        {
            if (!clippable || renderers == null) return;
            foreach (var renderer in renderers)
            {
                // A null entry is logged on every clip pass and skipped; the other renderers are
                // still updated.
                if (renderer == null)
                {
                    Debug.LogError(gameObject.name + " has null clip");
                }
                else if (renderer.gameObject.activeInHierarchy && renderer.enabled)
                {
                    // Reading renderer.material gives each renderer its own material instance.
                    // When the rect is invalid, the old _ClipRect stays but _Clipping 0 turns it
                    // off.
                    if (validRect) renderer.material.SetVector("_ClipRect", GetWorldRect(clipRect));
                    renderer.material.SetInt("_Clipping", validRect ? 1 : 0);
                }
            }
        }

        public void RecalculateClipping() { UpdateParentClip(); }

        /// <summary>
        /// Culling and softness are ignored; only the rectangle and the on/off flag reach the
        /// materials.
        /// </summary>
        public void Cull(Rect clipRect, bool validRect) { }

        public void SetClipSoftness(Vector2 clipSoftness) { }

        public void UpdateParentClip()
        {
            // Null when clipping is off or this component is inactive, which unregisters it from
            // any current mask.
            RectMask2D newMask = clippable && isActiveAndEnabled ? MaskUtilities.GetRectMaskForClippable(this) : null;
            // Leaves the old mask when the mask changed or has become inactive, and joins the new
            // one only while it is active.
            if (mask != null && (newMask != mask || !newMask.IsActive()))
                mask.RemoveClippable(this);
            if (newMask != null && newMask.IsActive())
                newMask.AddClippable(this);
            // Kept even when inactive, so a later call can still remove it from that mask.
            mask = newMask;
        }

        Vector4 GetWorldRect(Rect clipRect)
        {
            if (!mask) return Vector4.zero;
            var system = WindowSystem.Current;
            Vector3 scale = system != null && system.windowCanvas != null ? system.windowCanvas.transform.localScale : Vector3.one;
            // Puts the canvas's local scale on the diagonal and keeps the mask's translation.
            // Example: canvas scale 0.01, mask at world x 5, clipRect min x -100 gives min.x =
            // 0.01 * -100 + 5 = 4.
            Matrix4x4 matrix = mask.rectTransform.localToWorldMatrix;
            matrix.m00 = scale.x;
            matrix.m11 = scale.y;
            matrix.m22 = scale.z;
            Vector3 min = matrix.MultiplyPoint3x4(clipRect.min);
            Vector3 max = matrix.MultiplyPoint3x4(clipRect.max);
            // Packed as world xMin, yMin, xMax, yMax.
            return new Vector4(min.x, min.y, max.x, max.y);
        }
    }

    /// <summary>Sorts particles relative to the nearest sorter above them, a canvas or sorting group, or the window's root depth.</summary>
    [DisallowMultipleComponent]
    public class ParticlesIncrementSorter : MonoBehaviour
    {
        public int orderOffset;

        /// <summary>
        /// int.MinValue means no base. It is returned when neither a WindowHost nor a
        /// ParticlesBaseSorter is above this object (inactive ones count), and whenever a parent
        /// sorter has no base.
        /// </summary>
        public int BaseOrder()
        {
            var host = GetComponentInParent<WindowHost>(true);
            if (host == null && GetComponentInParent<ParticlesBaseSorter>(true) == null) return int.MinValue;

            // The search starts at the parent so this sorter does not find itself. Offsets add up
            // along the chain: an outer sorter under a canvas with order 10 and offset 2 gives 12,
            // and an inner one with offset 3 gives 15.
            var parentSorter = transform.parent != null ? transform.parent.GetComponentInParent<ParticlesIncrementSorter>(true) : null;
            if (parentSorter != null)
            {
                int parentOrder = parentSorter.BaseOrder();
                return parentOrder != int.MinValue ? parentOrder + orderOffset : int.MinValue;
            }

            int order = int.MinValue;
            // These lookups skip inactive parents. A canvas or group on this same object is
            // ignored, and the larger of the two orders wins.
            var canvas = GetComponentInParent<Canvas>();
            if (canvas != null && canvas.transform != transform) order = Mathf.Max(order, canvas.sortingOrder);
            var group = GetComponentInParent<SortingGroup>();
            if (group != null && group.transform != transform) order = Mathf.Max(order, group.sortingOrder);
            // With no canvas or group, the window's current root depth is used; outside a window
            // the base is 0.
            if (order == int.MinValue) order = host != null && host.Model != null ? host.Model.RootSorter.CurRootDepth : 0;
            return order + orderOffset;
        }
    }

    /// <summary>Reports a particle effect whose mesh could not be imported.</summary>
    public class ParticlesMissingMesh : MonoBehaviour
    {
        public string path;
        public string[] meshes;

        void Awake()
        {
            // A null mesh list is printed as empty.
            Debug.LogError("[Clone] particle mesh MISSING at " + path + ": " + string.Join("; ", meshes ?? new string[0])
                           + " -- the effect draws without its mesh; re-run client/Tools/particles_render_dump.py, then client/Tools/import_all.cmd");
        }
    }

    /// <summary>Keeps a renderer, sorting group or sprite mask sorted inside its window or below its increment sorter.</summary>
    [DefaultExecutionOrder(-30000)]
    public class ParticlesSortOrigin : MonoBehaviour, IOrderTarget, ICullTarget, ISpriteMaskTarget
    {
        public enum Kind
        {
            Renderer = 0,
            SortingGroup = 1,
            SpriteMask = 2,
        }

        /// <summary>
        /// Shared by every instance. It is set when a group's order changes or a group is enabled.
        /// The first LateUpdate to see it clears it and runs one global UpdateAllSortingGroups.
        /// </summary>
        static bool sGroupsDirty;

        public Kind kind;
        /// <summary>
        /// Added to the base order: from the increment sorter, or resolved against the window root
        /// depth.
        /// </summary>
        public int originOrder;
        /// <summary>
        /// Opts this object in to registering with the window's root sorter.
        /// </summary>
        public bool windowRegistered;

        bool mRegistered;
        bool mResolved;
        ParticlesIncrementSorter mInc;
        /// <summary>
        /// Last applied base. Orders are rewritten only when the base changes.
        /// </summary>
        int mLastBase = int.MinValue;

        public int OriginOrder => originOrder;

        public int FrontSortingOrder
        {
            get
            {
                // Unity's overloaded null check makes calls on a destroyed component return 0
                // instead of throwing.
                var spriteMask = this != null ? GetComponent<SpriteMask>() : null;
                return spriteMask != null ? spriteMask.frontSortingOrder : 0;
            }
        }

        public int BackSortingOrder
        {
            get
            {
                var spriteMask = this != null ? GetComponent<SpriteMask>() : null;
                return spriteMask != null ? spriteMask.backSortingOrder : 0;
            }
        }

        public void SetSortingOrders(int front, int back)
        {
            if (this == null) return;
            var spriteMask = GetComponent<SpriteMask>();
            if (spriteMask == null) return;
            spriteMask.frontSortingOrder = front;
            spriteMask.backSortingOrder = back;
        }

        public void SetSortingOrder(int order)
        {
            if (this == null) return;
            switch (kind)
            {
                case Kind.SortingGroup:
                {
                    var group = GetComponent<SortingGroup>();
                    if (group != null && group.sortingOrder != order)
                    {
                        group.sortingOrder = order;
                        sGroupsDirty = true;
                    }
                    break;
                }
                case Kind.SpriteMask:
                {
                    // Passes the requested order's distance from originOrder, plus the mask's
                    // current front and back orders.
                    SortMath.ResolveMask(order - originOrder, originOrder, FrontSortingOrder, BackSortingOrder, out int front, out int back);
                    SetSortingOrders(front, back);
                    break;
                }
                default:
                {
                    var renderer = GetComponent<Renderer>();
                    // Skips the write when the order is unchanged.
                    if (renderer != null && renderer.sortingOrder != order) renderer.sortingOrder = order;
                    break;
                }
            }
        }

        public void SetCullEnabled(bool enabled)
        {
            // Only the Renderer kind is culled; groups and masks keep drawing.
            if (this == null || kind != Kind.Renderer) return;
            var renderer = GetComponent<Renderer>();
            if (renderer != null) renderer.enabled = enabled;
        }

        void OnEnable()
        {
            if (kind == Kind.SortingGroup) sGroupsDirty = true;
            // Re-resolving on each enable picks up a hierarchy that changed while the object was
            // disabled.
            mResolved = false;
            Resolve();
        }

        void LateUpdate()
        {
            // Unresolved objects retry every frame, for example while the window's Model is still
            // null.
            if (!mResolved) Resolve();
            else if (mInc != null) ApplyIncrement();
            if (sGroupsDirty)
            {
                sGroupsDirty = false;
                SortingGroup.UpdateAllSortingGroups();
            }
        }

        /// <summary>
        /// Non-Renderer kinds prefer an increment sorter above them; the Renderer kind never uses
        /// one. Registration with the window happens at most once and only when windowRegistered is
        /// set. Only the host-without-Model case leaves mResolved false, so that case retries.
        /// </summary>
        void Resolve()
        {
            if (kind != Kind.Renderer)
            {
                mInc = GetComponentInParent<ParticlesIncrementSorter>(true);
                if (mInc != null)
                {
                    ApplyIncrement();
                    mResolved = true;
                    return;
                }
            }
            if (!windowRegistered || mRegistered)
            {
                mResolved = true;
                return;
            }
            var host = GetComponentInParent<WindowHost>(true);
            if (host == null)
            {
                mResolved = true;
                return;
            }
            if (host.Model == null) return;

            WindowChildSorter sorter = host.Model.RootSorter;
            switch (kind)
            {
                case Kind.SortingGroup: sorter.AddSortingGroup(this); break;
                case Kind.SpriteMask: sorter.AddSpriteMask(this); break;
                default: sorter.AddRenderer(this, this); break;
            }
            mRegistered = true;
            mResolved = true;
            // Applies an order right away instead of waiting for the root sorter, and matches its
            // culled state.
            SetSortingOrder(SortMath.ResolveOrder(sorter.CurRootDepth, originOrder));
            if (sorter.IsCulled) SetCullEnabled(false);
        }

        void ApplyIncrement()
        {
            int baseOrder = mInc.BaseOrder();
            // Does nothing when the base is unchanged or unavailable, so a sorter outside any
            // window leaves orders as they are.
            if (baseOrder == mLastBase || baseOrder == int.MinValue) return;
            mLastBase = baseOrder;
            SetSortingOrder(baseOrder + originOrder);
        }
    }
}
