using Clone.Core.App.Account;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDelAccountFinalConfirmAlertWindow.lua</c>, the "this deletion is
    /// irreversible" alert opened by <c>UIDelAccountAgreeWindow</c>. Confirm either sends
    /// the final delete request straight away or first sends the account check, depending
    /// on the bind state; a successful final delete returns to the login scene.
    /// </summary>
    [PortOf("UIDelAccountFinalConfirmAlertWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDelAccountFinalConfirmAlertWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public void BeforeShow() { }

        public void OnShow() { }

        public void BeforeHide() { }
        public void OnHide() { }

        private void OnEnable() => SubEvent(true);
        private void OnDisable() => SubEvent(false);

        private void SubEvent(bool sub)
        {
            // Both handlers are removed before adding, so each is registered once and only while
            // the alert is enabled.
            DataPlayerDelAccountInfo.FinalDeleteReq.OnResponse -= OnFinalDelete;
            DataPlayerDelAccountInfo.CheckAccountReq.OnResponse -= OnCheckRes;
            if (!sub) return;
            DataPlayerDelAccountInfo.FinalDeleteReq.OnResponse += OnFinalDelete;
            DataPlayerDelAccountInfo.CheckAccountReq.OnResponse += OnCheckRes;
        }

        /// <summary>
        /// Final-delete response: a failure goes to the sign-error check; a success flags the
        /// "account deleted" alert and loads the login scene.
        /// </summary>
        private void OnFinalDelete(int code, JObject info)
        {
            // Skips callbacks that arrive after this component is destroyed.
            if (this == null) return;
            bool ok = code == 0;
            if (!ok)
            {
                // ok is always false on this path.
                DataPlayerDelAccountInfo.CheckRetInfoIsSignErrAndReturnToStart(ok, info);
                return;
            }
            // The flag is set before LoadLogin is called.
            DataPlayerDelAccountInfo.ShowDelAccountAlert = true;
            CloneApp.Note("account deletion confirmed (mock: nothing deleted) -> LoginScene");
            SceneFlow.LoadLogin();
        }

        /// <summary>
        /// Check-account response: a failure goes to the sign-error check; a success sends
        /// the final delete request.
        /// </summary>
        private void OnCheckRes(int code, JObject info)
        {
            if (this == null) return;
            bool ok = code == 0;
            if (!ok)
            {
                DataPlayerDelAccountInfo.CheckRetInfoIsSignErrAndReturnToStart(ok, info);
                return;
            }
            // A successful check chains into the final delete, whose response reaches
            // OnFinalDelete only if this alert is still enabled.
            DataPlayerDelAccountInfo.ReqFinalDelete();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnConfirm")
            {
                BtnConfirm();
            }
        }

        private void BtnConfirm()
        {
            BindInfo bi = DataPlayerDelAccountInfo.GetBindInfo();
            bool bindAc = bi.IsBind(4);
            bool bindPhone = bi.IsBind(3);
            // The same two bind flags as the agreement window feed a different rule here.
            if (DelAccountRules.FinalConfirmDeletesDirectly(bindAc, bindPhone))
            {
                DataPlayerDelAccountInfo.ReqFinalDelete();
                return;
            }
            // All four check fields are sent empty because this alert has no input rows.
            DataPlayerDelAccountInfo.ReqCheckAccount("", "", "", "");
        }
    }
}
