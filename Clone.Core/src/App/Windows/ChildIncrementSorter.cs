/*
 * Keeps a tree of sorting nodes whose canvases, sorting groups and sprite masks get orders stacked
 * above their parent's. Each node adds itself to its parent's child list and to a
 * WindowChildSorter when it is constructed. That WindowChildSorter's SetDepthIncrement freezes the
 * tree, resets every node's BaseOrder to int.MinValue and then calls the static SetDepth on each
 * node. SetDepth resolves parents first by recursion and uses BaseOrder as a per-pass cache, so a
 * node reached again through a child returns its highest order without setting its targets a
 * second time.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 增量排序树节点：有父节点时沿父链累加 OrderOffset 定位，保证子节点排序值在父节点之上。
    /// </summary>
    public class ChildIncrementSorter
    {
        /// <summary>
        /// Canvas order targets paired with their cull targets; only the order half is used here,
        /// to read origins and set sorting orders.
        /// </summary>
        private readonly List<KeyValuePair<IOrderTarget, ICullTarget>> _canvases =
            new List<KeyValuePair<IOrderTarget, ICullTarget>>();

        private readonly List<IOrderTarget> _sorts = new List<IOrderTarget>();
        private readonly List<ISpriteMaskTarget> _masks = new List<ISpriteMaskTarget>();

        private List<ChildIncrementSorter> _children;
        private readonly WindowChildSorter _baseSorter;

        /// <summary>
        /// 相对偏置。
        /// </summary>
        public int OrderOffset { get; set; }

        /// <summary>
        /// int.MinValue means "not yet computed in this pass"; SetDepth tests for it, and
        /// SetDepthIncrement writes it back before each pass.
        /// </summary>
        public int BaseOrder { get; set; } = int.MinValue;

        /// <summary>
        /// 冻结标记：拓扑已定。
        /// </summary>
        public bool IsFreezed { get; set; }

        /// <summary>
        /// 顶层节点为 null；非 null 则为父节点。
        /// </summary>
        public ChildIncrementSorter Parent { get; }

        /// <summary>
        /// 子节点列表（只读，无子节点时为空）。
        /// </summary>
        public IReadOnlyList<ChildIncrementSorter> Children =>
            (IReadOnlyList<ChildIncrementSorter>)_children ?? Array.Empty<ChildIncrementSorter>();

        /// <summary>
        /// 顶层节点读取外部封闭 Canvas 排序值的委托，返回 null 表示没有。
        /// </summary>
        public Func<int?> EnclosingCanvasOrder { get; set; }

        /// <summary>
        /// 顶层节点读取外部 SortingGroup 排序值的委托，返回 null 表示没有。
        /// </summary>
        public Func<int?> EnclosingGroupOrder { get; set; }

        /// <summary>
        /// Construction links the node into the tree at once; with a null baseSorter the node is
        /// left out of any depth pass and is only set when a registered descendant resolves it as
        /// an ancestor.
        /// </summary>
        public ChildIncrementSorter(WindowChildSorter baseSorter, ChildIncrementSorter parent, int orderOffset)
        {
            _baseSorter = baseSorter;
            Parent = parent;
            OrderOffset = orderOffset;
            if (parent != null)
            {
                // The child list is created lazily, so a leaf keeps _children null, which
                // SetTreeStructFreezed relies on to recognise leaves.
                if (parent._children == null)
                {
                    parent._children = new List<ChildIncrementSorter>();
                }

                parent._children.Add(this);
            }

            if (baseSorter != null)
            {
                baseSorter.AddIncrementSorter(this);
            }
        }

        /// <summary>
        /// 登记 Canvas。
        /// </summary>
        public void AddCanvas(IOrderTarget order, ICullTarget cull)
        {
            _canvases.Add(new KeyValuePair<IOrderTarget, ICullTarget>(order, cull));
        }

        /// <summary>
        /// 登记 SortingGroup。
        /// </summary>
        public void AddSortingGroup(IOrderTarget order)
        {
            _sorts.Add(order);
        }

        /// <summary>
        /// 登记 SpriteMask。
        /// </summary>
        public void AddSpriteMask(ISpriteMaskTarget mask)
        {
            _masks.Add(mask);
        }

        /// <summary>
        /// 从 WindowChildSorter 增量链与父节点中摘除本节点。
        /// </summary>
        public void Destroy()
        {
            if (_baseSorter != null)
            {
                _baseSorter.RemoveIncrementSorter(this);
            }

            if (Parent != null && Parent._children != null)
            {
                Parent._children.Remove(this);
            }
        }

        /// <summary>
        /// 拓扑冻结：从叶节点起把自身与所有祖先标记为 IsFreezed。
        /// </summary>
        public void SetTreeStructFreezed()
        {
            // Only an unfrozen leaf does any work; a node with children returns here and is frozen
            // when one of its leaf descendants runs the walk below.
            if (IsFreezed || _children != null)
            {
                return;
            }

            // Walks up to the top-level node and marks each ancestor frozen.
            for (ChildIncrementSorter node = Parent; node != null; node = node.Parent)
            {
                if (!node.IsFreezed)
                {
                    node.IsFreezed = true;
                }
            }

            IsFreezed = true;
        }

        /// <summary>
        /// 排序核心：BaseOrder 已算出则直接返回；否则顶层节点取外部 Canvas/SortingGroup 排序值或窗口根深度，
        /// 子节点取父节点结果，再加 OrderOffset，并设置登记项的排序值。返回最大排序值（无登记项时为 BaseOrder）。
        /// </summary>
        public static int SetDepth(ChildIncrementSorter sorter)
        {
            // Cached path: this node was already resolved in the current pass, typically as the
            // parent of another node, so only the maximum is recomputed from the cached BaseOrder;
            // sorting orders and masks are not set again.
            if (sorter.BaseOrder != int.MinValue)
            {
                int cachedMax = int.MinValue;
                foreach (var pair in sorter._canvases)
                {
                    cachedMax = Math.Max(cachedMax, SortMath.ResolveOrder(sorter.BaseOrder, pair.Key.OriginOrder));
                }

                foreach (IOrderTarget group in sorter._sorts)
                {
                    cachedMax = Math.Max(cachedMax, SortMath.ResolveOrder(sorter.BaseOrder, group.OriginOrder));
                }

                // With no canvases or sorting groups the result falls back to BaseOrder itself.
                return cachedMax != int.MinValue ? cachedMax : sorter.BaseOrder;
            }

            ChildIncrementSorter parent = sorter.Parent;
            if (parent == null)
            {
                // The top-level base is the larger of the enclosing canvas and sorting group
                // orders; a delegate that is null or returns null adds nothing.
                int baseOrder = int.MinValue;
                if (sorter.EnclosingCanvasOrder != null)
                {
                    int? enclosed = sorter.EnclosingCanvasOrder();
                    if (enclosed.HasValue)
                    {
                        baseOrder = Math.Max(baseOrder, enclosed.Value);
                    }
                }

                if (sorter.EnclosingGroupOrder != null)
                {
                    int? enclosedGroup = sorter.EnclosingGroupOrder();
                    if (enclosedGroup.HasValue)
                    {
                        baseOrder = Math.Max(baseOrder, enclosedGroup.Value);
                    }
                }

                // Neither enclosing order was found, so the window root depth from the owning
                // WindowChildSorter is used.
                if (baseOrder == int.MinValue)
                {
                    baseOrder = sorter._baseSorter.GetRootDepth();
                }

                sorter.BaseOrder = baseOrder + sorter.OrderOffset;
            }
            else
            {
                // A child stacks on the parent's highest resolved order, not on the parent's
                // BaseOrder. Example: a parent with base 1000 and a canvas of origin 5 returns
                // 1005, so a child with OrderOffset 10 gets BaseOrder 1015, and its canvas of
                // origin 2 is set to 1017.
                sorter.BaseOrder = SetDepth(parent) + sorter.OrderOffset;
            }

            int maxOrder = int.MinValue;
            foreach (var pair in sorter._canvases)
            {
                int resolved = SortMath.ResolveOrder(sorter.BaseOrder, pair.Key.OriginOrder);
                pair.Key.SetSortingOrder(resolved);
                maxOrder = Math.Max(maxOrder, resolved);
            }

            foreach (IOrderTarget group in sorter._sorts)
            {
                int resolved = SortMath.ResolveOrder(sorter.BaseOrder, group.OriginOrder);
                group.SetSortingOrder(resolved);
                maxOrder = Math.Max(maxOrder, resolved);
            }

            // Masks keep their front-back gap but are left out of the returned maximum, so they
            // never raise a child's base.
            foreach (ISpriteMaskTarget mask in sorter._masks)
            {
                SortMath.ResolveMask(sorter.BaseOrder, mask.OriginOrder, mask.FrontSortingOrder, mask.BackSortingOrder,
                    out int front, out int back);
                mask.SetSortingOrders(front, back);
            }

            return maxOrder != int.MinValue ? maxOrder : sorter.BaseOrder;
        }
    }
}
