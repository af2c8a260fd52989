namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 窗口排序基准值纯函数。
    /// </summary>
    public static class SortMath
    {
        /// <summary>
        /// 子项解析值 = 原始值 + 窗口基准 baseDepth。
        /// </summary>
        public static int ResolveOrder(int baseDepth, int originOrder) => originOrder + baseDepth;

        /// <summary>
        /// 遮罩前后渲染顺序：保持前后差值，后 = 原始值 + 基准，前 = 后 + (当前前 - 当前后)。
        /// </summary>
        public static void ResolveMask(int baseDepth, int originOrder, int currentFront, int currentBack,
            out int front, out int back)
        {
            // Keeps the front/back gap, e.g. front 5, back 2, base 100, origin 3 gives back 103
            // and front 106.
            int diff = currentFront - currentBack;
            back = originOrder + baseDepth;
            front = back + diff;
        }
    }
}
