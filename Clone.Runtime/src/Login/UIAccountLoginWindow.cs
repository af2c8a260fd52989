/*
 * Drives the account-and-password login window. Awake resolves the account and password fields and
 * the save toggle through the LuaHost, then restyles the layout. OnShow returns the password field
 * to masked entry each time the window is shown. Clicks arrive as handler-name strings through
 * OnButtonClick, which routes confirm and forget and toasts any other name. Confirm validates both
 * inputs, rejects a password equal to the account, and hands the pair to LoginFlow.AccountLogin.
 * Hiding or disabling the window resets LoginWindowPc's click state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Props;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Login
{
    /// <summary>
    /// Port of <c>UIAccountLoginWindow.lua</c>: the platform fit-up, the
    /// <c>OnClick*</c> handlers, and the button dispatch.
    /// </summary>
    [PortOf("UIAccountLoginWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIAccountLoginWindow : MonoBehaviour, IClickHandler, IWindowEvents
    {
        // lua: PlatformConfig.IS_WINDOWS / IS_OTHER_GOOGLE, pinned to the
        // Windows build.
        private const bool IsWindows = true;
        private const bool IsOtherGoogle = false;

        private LuaHost mHost;
        private TMP_InputField mInputAccount;
        private TMP_InputField mInputPwd;
        private Toggle mToggleSave;
        /// <summary>
        /// Guards Awake so the lookups and layout changes run only once.
        /// </summary>
        private bool mAwake;

        // lua: UIAccountLoginWindow.Awake
        private void Awake()
        {
            if (mAwake) return;
            mAwake = true;

            mHost = LuaHost.Of(this);
            // Both named nodes are hosts that wrap the field rather than the field itself, so they
            // go through InputOf. Either result may be null, and every later use checks for that.
            mInputAccount = InputOf(mHost.Go("inputAccount"));
            mInputPwd = InputOf(mHost.Go("inputPwd"));
            mToggleSave = mHost.Obj<Toggle>("toggleSave");

            // FitForPlatform reads mHost, so it must run after the lookup above.
            FitForPlatform();

            GameObject goForget = mHost.Go("goForget");
            // The forget-password entry is forced visible after FitForPlatform, whatever its
            // prefab state.
            if (goForget != null) goForget.SetActive(true);
        }

        // Resolves the <c>InputInfo</c> host an input <c>Obj</c> names into
        // the <c>TMP_InputField</c> it carries.
        private static TMP_InputField InputOf(GameObject luaNode)
        {
            // A missing node gives a null field, which callers treat as empty text.
            if (luaNode == null) return null;
            LuaHost h = luaNode.GetComponent<LuaHost>();
            GameObject inputGo = h != null ? h.Go("input") : null;
            // Prefers the node's own LuaHost child named input. When the node has no host or no
            // such child, it falls back to the first TMP_InputField under the node, including
            // inactive ones because of the true argument.
            return inputGo != null
                ? inputGo.GetComponent<TMP_InputField>()
                : luaNode.GetComponentInChildren<TMP_InputField>(true);
        }

        // lua: UIAccountLoginWindow.FitForPlatform — restyles the window for
        // the Windows build.
        private void FitForPlatform()
        {
            // Hides the save-password toggle and the dropdown arrow. If the Toggle found in Awake
            // sits on this object, OnShow later reads its active flag and so switches the toggle
            // off.
            GameObject toggleSave = mHost.Go("toggleSave");
            if (toggleSave != null) toggleSave.SetActive(false);

            GameObject goArrow = mHost.Go("goArrow");
            if (goArrow != null) goArrow.SetActive(false);

            GameObject dropDown = mHost.Go("dropDownAccount");
            if (dropDown != null)
            {
                // Hides the dropdown's Template child and makes its Selectable non-interactable,
                // so the option list cannot open.
                Transform template = dropDown.transform.Find("Template");
                if (template != null) template.gameObject.SetActive(false);
                Selectable dd = dropDown.GetComponent<Selectable>();
                if (dd != null) dd.interactable = false;
            }

            GameObject inputGo = mHost.Go("inputAccount");
            if (inputGo != null)
            {
                // The cast requires the input to carry a RectTransform. The input is moved and
                // resized to fixed values for this layout.
                RectTransform rt = (RectTransform)inputGo.transform;
                rt.localPosition = new Vector3(-31.83f, 0f, 0f);
                rt.sizeDelta = new Vector2(472.39f, 59.62f);
            }
        }

        public void BeforeShow()
        {
        }

        // lua: UIAccountLoginWindow.OnOpen
        public void OnShow()
        {
            // Every show starts with the password masked: the hide icon is visible, the show icon
            // is hidden, and the field is set back to Password content type.
            GameObject hide = mHost.Go("imgHidePwd");
            if (hide != null) hide.SetActive(true);
            GameObject show = mHost.Go("imgShowPwd");
            if (show != null) show.SetActive(false);

            if (mInputPwd != null)
            {
                mInputPwd.contentType = TMP_InputField.ContentType.Password;
                // ForceLabelUpdate redraws text that is already entered, so it is re-masked at
                // once.
                mInputPwd.ForceLabelUpdate();
            }

            if (mToggleSave != null) mToggleSave.isOn = mToggleSave.gameObject.activeSelf;
        }

        public void BeforeHide()
        {
        }

        // lua: UIAccountLoginWindow.OnClose
        public void OnHide()
        {
            // Clears LoginWindowPc's click state when the window closes.
            LoginWindowPc.ResetClickState();
        }

        // The click state is cleared on disable as well as on hide.
        private void OnDisable()
        {
            LoginWindowPc.ResetClickState();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // An unknown handler name falls through to a toast rather than throwing.
            switch (clicked)
            {
                case "OnClickConfirm": OnClickConfirm(); return;
                case "OnClickForget": OnClickForget(); return;
                default:
                    Toast.NotInCloneYet(clicked);
                    return;
            }
        }

        private void OnClickForget()
        {
            // A missing field passes an empty string. The captured value pre-fills the
            // forget-password window.
            string account = mInputAccount != null ? mInputAccount.text : "";
            AccountFlow.ShowWindow<UIForgetPwdWindow>("UIForgetPwdWindow", win => win.SetInfo(account));
        }

        // lua: UIAccountLoginWindow.OnClickConfirm
        private void OnClickConfirm()
        {
            // Validation runs on the BaseAccountInputText ports, while the text comes from the raw
            // fields found in Awake. A missing port skips its check, and nothing is shown here
            // when IsValid fails.
            BaseAccountInputText accountIn = mHost.Port<BaseAccountInputText>("inputAccount");
            if (accountIn != null && !accountIn.IsValid()) return;

            BaseAccountInputText pwdIn = mHost.Port<BaseAccountInputText>("inputPwd");
            if (pwdIn != null && !pwdIn.IsValid()) return;

            string account = mInputAccount != null ? mInputAccount.text : "";
            string pwd = mInputPwd != null ? mInputPwd.text : "";

            // If the account and password are identical, for example both abc123, login is blocked
            // with a translated alert. Two missing fields also compare equal as empty strings.
            if (account == pwd)
            {
                WindowApi.ShowAlert(Lang.Tr("密码不能跟账号相同"));
                return;
            }

            LoginFlow.AccountLogin(account, pwd);
        }
    }
}
