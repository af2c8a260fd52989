/*
 * Win-share card that plays a sound on show and, on hide, runs the callback that
 * ShareWindowHandle.ShowShareWindow passed in through SetOnHide.
 */
using System;
using Clone.Core.Chat.Data;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of UIZeusSlotShareWindow.lua.</summary>
    [PortOf("UIZeusSlotShareWindow.lua")]
    [UnityEngine.RequireComponent(typeof(LuaHost))]
    public class UIZeusSlotShareWindow : UITex2DShareWindow
    {
        // UIZeusSlotShareWindow.mOnHide
        Action mOnHide;

        /// <summary>UIZeusSlotShareWindow.SetOnHide.</summary>
        public void SetOnHide(Action onHide) { mOnHide = onHide; }

        /// <summary>OnShow() — Sound.PlayUIViewCommonEffect("Report_Cam").</summary>
        public override void OnShow()
        {
            Sound.Play("Report_Cam", 1f, 0f, 0f);
        }

        /// <summary>UIZeusSlotShareWindow.OnHide: hand over the parked callback, then unpark it.</summary>
        public override void OnHide()
        {
            var hide = mOnHide;
            // Cleared before the call, so a second hide, or one triggered from inside the
            // callback, does not run it again.
            mOnHide = null;
            hide?.Invoke();
        }
    }
}
