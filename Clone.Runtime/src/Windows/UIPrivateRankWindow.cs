/*
 * Private rank window whose static entry checks the session's OpenNewGameJQRank switch before
 * opening the window by name. On each show it only toggles the declaration title from
 * UIRankWindow.CheckDescription. The close button hides the hosting WindowHost; other buttons show
 * the not-yet-available toast.
 */
using Clone.Core;
using Clone.Core.App.Engagement;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 私人竞赛排行榜（源 <c>UIPrivateRankWindow.lua</c>）。
    /// </summary>
    [PortOf("UIPrivateRankWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPrivateRankWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIPrivateRankWindow";

        /// <summary>
        /// 入口门槛：会话已建 + openNewGameJQRank 开关。
        /// </summary>
        public static bool ShowPrecondition
        {
            get => CloneApp.Session != null && CloneApp.Session.OpenNewGameJQRank;
        }

        /// <summary>
        /// 入口按钮触发：先判开关，再开窗； false = 整条入口吞掉。
        /// </summary>
        public static bool ShowGold()
        {
            if (!ShowPrecondition) return false;
            var sys = WindowSystem.Current;
            // A registry miss shows a toast before returning false, while a closed switch returns
            // false silently.
            if (sys == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("122 UIPrivateRankWindow");
                return false;
            }
            sys.Show(WindowName);
            return true;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            var declaration = LuaHost.Of(this).Go("declarationTitle");
            // The title is re-evaluated on every show, not once.
            if (declaration != null) declaration.SetActive(UIRankWindow.CheckDescription());
        }

        public void BeforeHide() { }
        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnClose") { GetComponent<WindowHost>()?.Hide(); return; }
            Toast.NotInCloneYet(clicked);
        }
    }
}
