/*
 * Records the sorting order of every Renderer, SortingGroup and Canvas under this object, inactive
 * ones included, once in Awake. It then rewrites each one as that recorded base plus rootDepth.
 * Start applies this once, and SortSelf can be called again after rootDepth changes because every
 * call starts from the stored bases, not from the current orders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Port of CloneChildAutoSorter.lua.  It records the sorting orders of
    /// its subtree's Renderers, SortingGroups and Canvases and re-applies
    /// them offset by rootDepth.
    /// </summary>
    public class CloneChildAutoSorter : MonoBehaviour
    {
        /// <summary>
        /// Offset added to every recorded base. A base of 3 with rootDepth 100 gives 103, and a
        /// later SortSelf with rootDepth 200 gives 203, not 303.
        /// </summary>
        public int rootDepth;

        private readonly Dictionary<Renderer, int> mRenderers = new Dictionary<Renderer, int>();
        private readonly Dictionary<SortingGroup, int> mGroups = new Dictionary<SortingGroup, int>();
        private readonly Dictionary<Canvas, int> mCanvases = new Dictionary<Canvas, int>();

        void Awake()
        {
            foreach (Canvas canvas in GetComponentsInChildren<Canvas>(true))
            {
                // a canvas with a CanvasSortOrigin keeps its origin order
                CanvasSortOrigin co = canvas.GetComponent<CanvasSortOrigin>();
                // The base comes from the canvas's CanvasSortOrigin.originOrder when it has one,
                // and otherwise from its current sortingOrder.
                mCanvases[canvas] = co != null ? co.originOrder : canvas.sortingOrder;
            }
            foreach (SortingGroup group in GetComponentsInChildren<SortingGroup>(true))
            {
                mGroups[group] = group.sortingOrder;
            }
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                mRenderers[renderer] = renderer.sortingOrder;
            }
        }

        void Start()
        {
            SortSelf();
        }

        public void SortSelf()
        {
            foreach (KeyValuePair<Renderer, int> entry in mRenderers)
            {
                if (entry.Key != null)
                {
                    entry.Key.sortingOrder = entry.Value + rootDepth;
                }
            }
            foreach (KeyValuePair<Canvas, int> entry in mCanvases)
            {
                if (entry.Key == null)
                {
                    // Objects destroyed since Awake compare equal to null under Unity's equality,
                    // so they are skipped here but stay in the dictionary.
                    continue;
                }
                CanvasSortOrigin co = entry.Key.GetComponent<CanvasSortOrigin>();
                if (co == null)
                {
                    // A canvas without an origin component gets one here, and its order is always
                    // set through that component's Apply rather than on the canvas directly.
                    co = entry.Key.gameObject.AddComponent<CanvasSortOrigin>();
                }
                co.Apply(entry.Value + rootDepth);
            }
            foreach (KeyValuePair<SortingGroup, int> entry in mGroups)
            {
                if (entry.Key != null)
                {
                    entry.Key.sortingOrder = entry.Value + rootDepth;
                }
            }
        }
    }
}
