using UnityEngine;

namespace Clone.Runtime
{
    /// <summary>
    /// Keeps a sort order assigned at run time on this object's Canvas:
    /// the order is pushed (override sorting on, sortingOrder set) when
    /// assigned, on enable, and once more in the following LateUpdate.
    /// </summary>
    [DisallowMultipleComponent]
    public class CanvasSortOrigin : MonoBehaviour
    {
        /// <summary>Serialized original sort settings of the canvas.</summary>
        public int originOrder;
        public bool originOverride;

        private bool mAssigned;
        private bool mPending;
        private int mOrder;

        public bool Assigned => mAssigned;
        public int AssignedOrder => mOrder;

        /// <summary>Assigns the order and pushes it onto the Canvas.</summary>
        public void Apply(int order)
        {
            mAssigned = true;
            mOrder = order;
            Push();
            // A second push one LateUpdate later overrides any sort order written during the same
            // frame.
            mPending = true;
        }

        private void OnEnable()
        {
            Push();
            mPending = true;
        }

        private void LateUpdate()
        {
            if (!mPending)
            {
                return;
            }
            // One LateUpdate after activation: push again so the assigned
            // order wins over any write made while enabling.
            mPending = false;
            Push();
        }

        private void Push()
        {
            // Until Apply is called the canvas is left untouched, so its serialized sorting stays
            // in effect.
            if (!mAssigned)
            {
                return;
            }
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            // Writing only on a difference avoids dirtying the canvas every frame.
            if (!canvas.overrideSorting)
            {
                canvas.overrideSorting = true;
            }
            if (canvas.sortingOrder != mOrder)
            {
                canvas.sortingOrder = mOrder;
            }
        }
    }
}
