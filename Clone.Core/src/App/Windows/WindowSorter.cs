/*
 * Keeps one stack of open windows per EWindowType and, after each push or pop, reassigns every
 * window's root depth from the top down. Depths start at 20000 and drop by 200 per window, so each
 * window gets a band of 200 orders. A window marked BlockBehind culls all windows below it, and
 * the background is shown only from the highest window that needs an opaque one.
 */
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 窗口栈管理：按 EWindowType 维护 BaseWindow 栈并重排深度。
    /// 起始 depth = 20000、每步 200。
    /// </summary>
    public sealed class WindowSorter
    {
        private readonly IWindowHost _host;
        private readonly Dictionary<EWindowType, List<BaseWindow>> _stacks = new Dictionary<EWindowType, List<BaseWindow>>();

        public WindowSorter(IWindowHost host)
        {
            _host = host;
        }

        /// <summary>
        /// 入栈（已在栈中则移到栈顶）并重排深度。
        /// </summary>
        public void PushWindow(BaseWindow win)
        {
            List<BaseWindow> stack = GetWindowStack(win.WindowType);
            // Re-pushing an open window moves it to the top instead of adding a second entry.
            if (stack.Contains(win))
            {
                stack.Remove(win);
            }

            stack.Add(win);

            SortWindow();
        }

        /// <summary>出栈并重排深度。</summary>
        public void PopWindow(BaseWindow win)
        {
            List<BaseWindow> stack = GetWindowStack(win.WindowType);
            if (!stack.Contains(win))
            {
                // Popping a window that is not in its type's stack only logs and leaves depths
                // unchanged.
                _host.LogError("window????:" + win.WindowName);
                return;
            }

            stack.Remove(win);

            SortWindow();
        }

        public List<BaseWindow> GetActiveWindows()
        {
            var windows = new List<BaseWindow>();
            // Windows are concatenated per type in the dictionary's enumeration order, not by
            // depth.
            foreach (var kvp in _stacks)
            {
                windows.AddRange(kvp.Value);
            }

            return windows;
        }

        /// <summary>
        /// 返回栈的快照，不暴露可变列表引用。
        /// </summary>
        public IReadOnlyList<BaseWindow> GetStack(EWindowType type) => GetWindowStack(type).ToArray();

        public void SetWindowLayer(BaseWindow win)
        {
            win.View.SetParentLayer(win.WindowType, LayerManager.GetLayerName(win.WindowType));
        }

        private void SortWindow()
        {
            ReverseSortWindow();
        }

        /// <summary>
        /// 从最上层类型、栈顶起依次分配 depth = 20000 - n*200；
        /// 被 BlockBehind 窗口挡住的窗口剔除，只有最上层需要背景的窗口显示背景。
        /// </summary>
        private void ReverseSortWindow()
        {
            int InitDepth = 20000;
            int lastCount = 0;
            int stopMaxDepth = 0;
            int showBGMaxDepth = 0;

            // Enum values 9 down to 0 are visited, so higher values sit above lower ones; within a
            // type, the last pushed window is on top.
            for (int type = 9; type >= 0; type--)
            {
                List<BaseWindow> windows = GetWindowStack((EWindowType)type);

                if (windows.Count == 0)
                {
                    continue;
                }

                for (int i = windows.Count - 1; i >= 0; i--)
                {
                    BaseWindow win = windows[i];

                    lastCount++;
                    // Example: the first window visited gets 19800, the second 19600 and the third
                    // 19400.
                    int baseDepth = InitDepth - lastCount * 200;
                    // Depths only fall, so the first BlockBehind window fixes stopMaxDepth; every
                    // later window has a lower depth and is culled, while the blocker itself is
                    // not.
                    if (win.BlockBehind && baseDepth > stopMaxDepth)
                    {
                        stopMaxDepth = baseDepth;
                    }

                    if (win.NeedBG && !win.TransparentBG && baseDepth > showBGMaxDepth)
                    {
                        showBGMaxDepth = baseDepth;
                    }

                    bool shouldCull = baseDepth < stopMaxDepth;

                    WindowChildSorter rootSorter = win.RootSorter;
                    rootSorter.SetDepth(baseDepth);

                    // Cull is only called when the state changes.
                    if (rootSorter.IsCulled != shouldCull)
                    {
                        rootSorter.Cull(shouldCull);
                    }

                    if (!shouldCull)
                    {
                        // Windows visited before the first opaque-background window compare
                        // against 0 and get true; that window gets true, and every visible window
                        // below it gets false.
                        win.ShowBG(baseDepth >= showBGMaxDepth);
                    }
                }
            }
        }

        private List<BaseWindow> GetWindowStack(EWindowType type)
        {
            if (!_stacks.TryGetValue(type, out List<BaseWindow> stack))
            {
                stack = new List<BaseWindow>();
                _stacks.Add(type, stack);
            }

            return stack;
        }
    }
}
