/*
 * Forwards window calls by short name to a WindowManager under the full name built by GetFullName,
 * and does nothing or returns null when no manager was given. If the manager has no PopUpManager,
 * the constructor gives it one whose show and hide delegates loop back into ShowWindow and
 * HideWindow. Tick drives both the manager and the pop-up scheduler each frame.
 */
using System;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// UI 窗口入口：按窗口名转发到 WindowManager，并为其创建弹窗调度器。
    /// </summary>
    public sealed class UIMgr
    {
        private readonly WindowManager _windows;

        public UIMgr(WindowManager windows)
        {
            _windows = windows;
            // An existing PopUpManager is kept. The one made here passes no subclass predicate, so
            // IsCurWin matches exact names only, and its hide path uses check = true, so only an
            // active window is hidden.
            if (windows != null && windows.PopUps == null)
            {
                windows.PopUps = new PopUpManager(
                name =>
                {
                    ShowWindow(name);
                },
                null,
                delegate (string name)
                {
                    HideWindow(name, true);
                });
            }
        }

        public WindowManager Windows => _windows;

        public bool IsWinMgrAvailable => _windows != null;

        public PopUpManager PopUps => _windows?.PopUps;

        /// <summary>每帧 Tick：推进窗口管理器与弹窗调度。</summary>
        public void Tick(float deltaSeconds)
        {
            if (_windows == null)
            {
                return;
            }
            // The window manager ticks before the pop-up scheduler in each frame.
            _windows.Tick();
            _windows.PopUps?.Tick(deltaSeconds);
        }

        /// <summary>窗口全名：windowName/windowName。</summary>
        public static string GetFullName(string windowName) => windowName + "/" + windowName;

        /// <summary>显示窗口，beforeShow 透传给 WindowManager。</summary>
        public BaseWindow ShowWindow(string windowName, Action<BaseWindow> beforeShow = null)
        {
            if (!IsWinMgrAvailable)
            {
                return null;
            }
            // Example: "MailWindow" is looked up as "MailWindow/MailWindow".
            return _windows.ShowWindow(GetFullName(windowName), beforeShow);
        }

        public BaseWindow ShowWindowSync(string windowName)
        {
            if (!IsWinMgrAvailable)
            {
                return null;
            }
            return _windows.ShowWindowSync(GetFullName(windowName));
        }

        public BaseWindow GetWindowSync(string windowName)
        {
            if (!IsWinMgrAvailable)
            {
                return null;
            }
            return _windows.GetWindowSync(GetFullName(windowName));
        }

        /// <summary>隐藏窗口；check 为 true 时只隐藏激活中的窗口。</summary>
        public void HideWindow(string windowName, bool check = true)
        {
            if (!IsWinMgrAvailable)
            {
                return;
            }
            // With check set, hiding a window that is not active does nothing.
            if (check && !IsActiveWindow(windowName))
            {
                return;
            }
            _windows.HideWindow(GetFullName(windowName));
        }

        public bool IsActiveWindow(string windowName)
        {
            return IsWinMgrAvailable && _windows.IsActiveWindow(GetFullName(windowName));
        }

        public BaseWindow FindWindow(string windowName)
        {
            if (!IsWinMgrAvailable)
            {
                return null;
            }
            return _windows.FindWindow(GetFullName(windowName));
        }

        public void ShowBlockWindow()
        {
            if (!IsWinMgrAvailable)
            {
                return;
            }
            _windows.ShowBlockWindow();
        }

        public void HideBlockWindow()
        {
            // Skips the call when the block window is not active.
            if (!IsWinMgrAvailable || !GetBlockWindowActive())
            {
                return;
            }
            _windows.HideBlockWindow();
        }

        public bool GetBlockWindowActive()
        {
            return IsWinMgrAvailable && _windows.GetBlockWindowActive();
        }
    }
}
