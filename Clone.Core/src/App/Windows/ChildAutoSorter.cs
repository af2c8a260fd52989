namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 把子 WindowChildSorter 挂到窗口根 Sorter 上并按根深度排序。
    /// Attach=LoadChildSorter；SortSelf=SetDepth；Detach=UnloadChildSorter。
    /// </summary>
    public sealed class ChildAutoSorter
    {
        private readonly WindowChildSorter _root;
        private readonly WindowChildSorter _sorter;

        public ChildAutoSorter(WindowChildSorter root, WindowChildSorter sorter)
        {
            _root = root;
            _sorter = sorter;
        }

        public WindowChildSorter Sorter => _sorter;

        /// <summary>
        /// 挂载到窗口根 Sorter。
        /// </summary>
        public void Attach() => _root.LoadChildSorter(_sorter);

        /// <summary>
        /// 按根深度重算子树深度。
        /// </summary>
        public void SortSelf() => _sorter.SetDepth(_root.GetRootDepth());

        /// <summary>
        /// 从窗口根 Sorter 卸载。
        /// </summary>
        public void Detach() => _root.UnloadChildSorter(_sorter);
    }
}
