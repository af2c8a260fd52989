using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDelAccountAgreementWindow.lua</c>, the "delete your account" agreement
    /// window. The delete button starts the deletion request; its response opens either the
    /// final agree window or the password / captcha check window.
    /// </summary>
    [PortOf("UIDelAccountAgreementWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDelAccountAgreementWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public void BeforeShow() { }

        /// <summary>
        /// Scrolls the page's scrollbar to the top.
        /// </summary>
        public void OnShow()
        {
            UnityEngine.UI.Scrollbar scb = LuaHost.Of(this).Obj<UnityEngine.UI.Scrollbar>("scb");
            if (scb != null) scb.value = 1f;
        }

        public void BeforeHide() { }
        public void OnHide() { }

        private void OnEnable() => SubEvent(true);
        private void OnDisable() => SubEvent(false);

        private void SubEvent(bool sub)
        {
            // Removing before adding keeps at most one handler registered. While the window is
            // disabled none is, so start-delete responses arriving then are dropped.
            DataPlayerDelAccountInfo.StartDeleteReq.OnResponse -= OnStartDeleteRes;
            if (sub)
            {
                DataPlayerDelAccountInfo.StartDeleteReq.OnResponse += OnStartDeleteRes;
            }
        }

        /// <summary>
        /// Start-delete response: when no check is needed for the bind state, go straight to
        /// the final agree window; otherwise open the check window on the page that fits the
        /// two bind flags.
        /// </summary>
        private void OnStartDeleteRes(int code, JObject info)
        {
            // Unity's overloaded == reports a destroyed component as null, and the static event
            // can still call back after destruction.
            if (this == null) return;
            // A non-zero code stops the flow here with no window and no tip.
            if (code != 0) return;
            Clone.Core.App.Account.BindInfo bi = DataPlayerDelAccountInfo.GetBindInfo();
            bool bindAc = bi.IsBind(4);
            bool bindPhone = bi.IsBind(3);
            CloneApp.Note($"account deletion: bindAc {bindAc}, bindPhone {bindPhone}");
            if (!Clone.Core.App.Account.DelAccountRules.NeedsCheckWindow(bindAc, bindPhone))
            {
                WindowSystem.Current.Show("UIDelAccountAgreeWindow");
                return;
            }
            WindowHost w = WindowSystem.Current.Show("UIDelAccountCheckWindow");
            // Show may return null or a host without this component, and then the page view is
            // left unset.
            UIDelAccountCheckWindow win = w != null ? w.GetComponent<UIDelAccountCheckWindow>() : null;
            if (win != null)
            {
                win.SetPageViewByBindState(bindAc, bindPhone);
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnDeleteAccount")
            {
                // The answer arrives through OnStartDeleteRes, and only while this window is
                // enabled.
                DataPlayerDelAccountInfo.ReqStartDelete();
            }
        }
    }
}
