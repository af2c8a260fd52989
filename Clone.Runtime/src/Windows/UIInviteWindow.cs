using Clone.Core.App.Windows;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: UIInviteWindow.lua
    ///
    /// The invite window holding the present, sub-detail and history tabs.
    /// Clears the invite data cache when it is disabled.
    /// </summary>
    [PortOf("UIInviteWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIInviteWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIInviteWindow";

        private void OnDisable()
        {
            // Peek rather than Get, so closing never builds a data center just to clear it.
            InviteCenter.Peek()?.ClearCache();
        }

        public void BeforeShow() { }

        public void OnShow() { }

        public void BeforeHide() { }

        public void OnHide() { }
    }
}
