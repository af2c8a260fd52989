using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDelAccountAgreeWindow.lua</c>, the final agree window of the deletion
    /// flow. Confirm opens the "irreversible" alert
    /// (<c>UIDelAccountFinalConfirmAlertWindow</c>), which fires the final request.
    /// </summary>
    [PortOf("UIDelAccountAgreeWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDelAccountAgreeWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public void BeforeShow() { }

        // Same scroll-bar reset as the agreement window: scrolled to the top.
        public void OnShow()
        {
            UnityEngine.UI.Scrollbar scb = LuaHost.Of(this).Obj<UnityEngine.UI.Scrollbar>("scb");
            // A layout without an object named "scb" skips the reset and still shows normally.
            if (scb != null) scb.value = 1f;
        }

        public void BeforeHide() { }
        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnConfirm":
                    // Confirm only opens the alert, and the delete request is sent from that
                    // alert's Confirm. Any other button name is ignored here.
                    WindowSystem.Current.Show("UIDelAccountFinalConfirmAlertWindow");
                    break;
            }
        }
    }
}
