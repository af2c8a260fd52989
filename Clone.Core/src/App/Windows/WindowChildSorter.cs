/*
 * Sets sorting orders for one window's renderers, canvases, sorting groups and sprite masks from a
 * single root depth, and switches their culling on or off together. Child WindowChildSorters
 * attached with LoadChildSorter receive the same depth and cull state recursively.
 * ChildIncrementSorter nodes register themselves here, so SetDepth can finish by resolving their
 * stacked orders through SetDepthIncrement.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 窗口排序节点：登记渲染器、Canvas、SortingGroup、SpriteMask 与子 Sorter，
    /// 按窗口根深度统一设置排序值并支持整体剔除。
    /// </summary>
    public class WindowChildSorter
    {
        /// <summary>
        /// 当前窗口根深度（由 SetDepth 写入）。
        /// </summary>
        public int CurRootDepth { get; private set; }

        /// <summary>
        /// 是否被剔除（被遮挡）。
        /// </summary>
        public bool IsCulled { get; private set; }

        /// <summary>
        /// 当前窗口根深度。
        /// </summary>
        public int GetRootDepth() => CurRootDepth;

        /// <summary>
        /// 已登记的增量 Sorter（只读）。
        /// </summary>
        public IReadOnlyList<ChildIncrementSorter> IncrementSorters => _incrementSorters;

        /// <summary>
        /// 登记渲染器（(order, cull) 对）。
        /// </summary>
        public void AddRenderer(IOrderTarget order, ICullTarget cull)
        {
            _renderers.Add(new KeyValuePair<IOrderTarget, ICullTarget>(order, cull));
        }

        /// <summary>
        /// 登记 Canvas。
        /// </summary>
        public void AddCanvas(IOrderTarget order, ICullTarget cull)
        {
            _canvases.Add(new KeyValuePair<IOrderTarget, ICullTarget>(order, cull));
        }

        /// <summary>
        /// 登记 SortingGroup 实例。
        /// </summary>
        public void AddSortingGroup(IOrderTarget order)
        {
            _sortingGroups.Add(order);
        }

        /// <summary>
        /// 登记 SpriteMask 实例。
        /// </summary>
        public void AddSpriteMask(ISpriteMaskTarget mask)
        {
            _spriteMasks.Add(mask);
        }

        /// <summary>
        /// 挂载子 Sorter。
        /// </summary>
        public void LoadChildSorter(WindowChildSorter sorter)
        {
            // Null is rejected and duplicates are ignored, so a child is never visited twice in
            // one pass.
            if (sorter == null)
            {
                throw new ArgumentNullException(nameof(sorter));
            }

            if (!_childSorters.Contains(sorter))
            {
                _childSorters.Add(sorter);
            }
        }

        /// <summary>
        /// 卸载子 Sorter。
        /// </summary>
        public void UnloadChildSorter(WindowChildSorter sorter)
        {
            _childSorters.Remove(sorter);
        }

        /// <summary>
        /// Called from the ChildIncrementSorter constructor for every node given this sorter, not
        /// just for top-level ones.
        /// </summary>
        internal void AddIncrementSorter(ChildIncrementSorter sorter)
        {
            if (!_incrementSorters.Contains(sorter))
            {
                _incrementSorters.Add(sorter);
            }
        }

        internal void RemoveIncrementSorter(ChildIncrementSorter sorter)
        {
            _incrementSorters.Remove(sorter);
        }

        /// <summary>
        /// 剔除/恢复所有渲染器与 Canvas（cull 为 true 时关闭），并递归下传子 Sorter。
        /// </summary>
        public virtual void Cull(bool cull)
        {
            // Only the cull half of each pair is touched; cull true disables it, false enables it.
            foreach (var pair in _renderers)
            {
                pair.Value.SetCullEnabled(!cull);
            }

            foreach (var pair in _canvases)
            {
                pair.Value.SetCullEnabled(!cull);
            }

            IsCulled = cull;
            // Children are visited from a copy, so the list may change during the recursive calls
            // without breaking the loop.
            foreach (WindowChildSorter child in _childSorters.ToArray())
            {
                child.Cull(cull);
            }
        }

        /// <summary>
        /// 设置窗口深度。ResolveOrder(windowRootDepth, originOrder)。
        /// </summary>
        public void SetDepth(int windowRootDepth)
        {
            CurRootDepth = windowRootDepth;

            foreach (var pair in _renderers)
            {
                // Example: a root depth of 19800 and an origin order of 3 give 19803.
                pair.Key.SetSortingOrder(SortMath.ResolveOrder(windowRootDepth, pair.Key.OriginOrder));
            }

            foreach (var pair in _canvases)
            {
                pair.Key.SetSortingOrder(SortMath.ResolveOrder(windowRootDepth, pair.Key.OriginOrder));
            }

            foreach (IOrderTarget group in _sortingGroups)
            {
                group.SetSortingOrder(SortMath.ResolveOrder(windowRootDepth, group.OriginOrder));
            }

            foreach (ISpriteMaskTarget mask in _spriteMasks)
            {
                // Example: depth 100, origin 1, current front 5 and back 2 give back 101 and front
                // 104, keeping the gap of 3.
                SortMath.ResolveMask(windowRootDepth, mask.OriginOrder,
                    mask.FrontSortingOrder, mask.BackSortingOrder,
                    out int front, out int back);
                mask.SetSortingOrders(front, back);
            }

            foreach (WindowChildSorter child in _childSorters.ToArray())
            {
                // Children get the same root depth, not one stacked on this sorter's orders.
                child.SetDepth(windowRootDepth);
            }

            // Runs last, so the plain targets above already have their orders.
            SetDepthIncrement();
        }

        /// <summary>
        /// 先冻结拓扑，再把 BaseOrder 重置为 MinValue，最后逐个解析增量 Sorter。
        /// </summary>
        public void SetDepthIncrement()
        {
            // The array holds every registered node, whether top-level or not.
            ChildIncrementSorter[] roots = _incrementSorters.ToArray();
            foreach (ChildIncrementSorter sorter in roots)
            {
                // Freezing runs first, as a separate loop over all nodes.
                sorter.SetTreeStructFreezed();
            }

            foreach (ChildIncrementSorter sorter in roots)
            {
                // All caches are cleared before any node resolves; otherwise a node would take the
                // cached branch of ChildIncrementSorter.SetDepth and reuse the previous pass's
                // BaseOrder.
                sorter.BaseOrder = int.MinValue;
            }

            foreach (ChildIncrementSorter sorter in roots)
            {
                // A node already resolved as an ancestor of an earlier node only returns its
                // maximum here.
                ChildIncrementSorter.SetDepth(sorter);
            }
        }

        private readonly List<KeyValuePair<IOrderTarget, ICullTarget>> _renderers =
            new List<KeyValuePair<IOrderTarget, ICullTarget>>();

        private readonly List<KeyValuePair<IOrderTarget, ICullTarget>> _canvases =
            new List<KeyValuePair<IOrderTarget, ICullTarget>>();

        private readonly List<IOrderTarget> _sortingGroups = new List<IOrderTarget>();
        private readonly List<ISpriteMaskTarget> _spriteMasks = new List<ISpriteMaskTarget>();
        private readonly List<WindowChildSorter> _childSorters = new List<WindowChildSorter>();

        private readonly List<ChildIncrementSorter> _incrementSorters = new List<ChildIncrementSorter>();
    }
}
