using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Friend-list toggle with a red dot — settled from
    /// Views/UI/UIToggleFriend.lua (extends UIToggle).
    /// </summary>
    [PortOf("UIToggleFriend.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIToggleFriend : UIToggle
    {
        public void SetRedDotValid(bool valid)
        {
            // Looked up on each call; a missing node is ignored.
            GameObject redDot = LuaHost.Of(this).Go("goRedDotParent");
            if (redDot != null)
            {
                redDot.SetActive(valid);
            }
        }
    }
}
