using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 076 the bind-present window the lobby's bind entry opens: the player enters the id of the
    /// friend who invited them, and the bind goes through <see cref="InviteCenter.TryBind"/>, which
    /// pays the bind present. Once bound the window closes and the lobby entry goes away.
    /// </summary>
    [PortOf("UIBindPresentWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIBindPresentWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIBindPresentWindow";

        TMP_InputField Input { get { return LuaHost.Of(this).Obj<TMP_InputField>("inputId"); } }

        public void BeforeShow() { }

        public void OnShow()
        {
            TMP_InputField input = Input;
            if (input != null) input.text = "";
        }

        public void BeforeHide() { }
        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnBind") BtnBind();
            else Toast.NotInCloneYet(clicked);
        }

        void BtnBind()
        {
            TMP_InputField input = Input;
            // The same id check the gold give's search makes: an id too short, not a number or the
            // player's own is alerted and nothing is sent.
            long? inviter = Login.LoginValidation.CheckUserId(input != null ? input.text : "", true, "没有找到该玩家", "不能绑定自己");
            if (!inviter.HasValue) return;
            InviteCenter.TryBind(inviter.Value);
            // A bind the server took clears the can-bind flag; the present went to the account,
            // which the hall shows once fetched again.
            if (InviteCenter.Get().CanBindInvite()) return;
            CloneApp.RefreshLiveHall();
            GetComponent<WindowHost>()?.Hide();
        }
    }
}
