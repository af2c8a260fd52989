/*
 * A modal with phone and code fields whose behavior comes from the two callbacks given to SetInfo.
 * The pull-token button checks the phone field, passes it to the send-code callback and starts the
 * countdown. The send button checks both fields and passes them to the confirm callback. Nodes are
 * resolved lazily through the LuaHost, so SetInfo and SetPhoneNum work before Awake. Closing drops
 * both callbacks and disabling clears the fields, so after a close the callbacks must be set
 * again.
 */
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The two-field modal that sends an SMS code and submits it
    /// together with the phone number.
    /// </summary>
    [PortOf("VerifyCodeWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class VerifyCodeWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        private LuaHost mHost;
        private TMP_InputField mInputPhone;
        private TMP_InputField mInputToken;
        private TMP_Text mTitleTxt;
        private TMP_Text mInputPhoneTip;
        private TMP_Text mConfirmTxt;
        private UICountDown mCountDown;

        private System.Action<string> mSendCodeFun;
        private System.Action<string, string> mConfirmFun;

        /// <summary>Resolve the nodes first so SetInfo works even before the window is shown.</summary>
        private void EnsureInit()
        {
            // mHost doubles as the initialized flag. Every other node is looked up only once, and
            // any missing node stays null and is checked before use.
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mInputPhone = mHost.Obj<TMP_InputField>("inputPhone");
            mInputToken = mHost.Obj<TMP_InputField>("inputToken");
            mTitleTxt = mHost.Obj<TMP_Text>("titleTxt");
            mInputPhoneTip = mHost.Obj<TMP_Text>("inputPhoneTip");
            mConfirmTxt = mHost.Obj<TMP_Text>("confirmTxt");
            mCountDown = mHost.Port<UICountDown>("countDown");
        }

        private void Awake() { EnsureInit(); }

        private void OnEnable()
        {
            EnsureInit();
            if (mInputPhone != null)
            {
                // Enabling unlocks the number field, which undoes SetPhoneNum. SetPhoneNum must
                // therefore be called after the window is enabled for the lock to hold.
                mInputPhone.readOnly = false;
            }
        }

        private void OnDisable()
        {
            // Disabling wipes both fields, including a prefilled number.
            if (mInputPhone != null)
            {
                mInputPhone.text = "";
            }
            if (mInputToken != null)
            {
                mInputToken.text = "";
            }
        }

        public void BeforeShow() { }

        public void OnShow() { }

        public void BeforeHide() { }

        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnPullTokenClick":
                    OnPullTokenClick();
                    break;
                case "OnSend":
                    OnSend();
                    break;
                case "BtnClose":
                    BtnClose();
                    break;
                // This button is accepted and ignored, so it doesn't fall through to
                // Toast.NotInCloneYet.
                case "OnPullTokenUnClick":
                    break;
                default:
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        /// <summary>
        /// Texts and both callbacks replace any earlier ones. Null callbacks are allowed and only
        /// lead to error logs on click.
        /// </summary>
        public void SetInfo(string title, string phoneTip, string confirmTxt,
            System.Action<string> sendCodeFun, System.Action<string, string> confirmFun)
        {
            EnsureInit();
            if (mTitleTxt != null)
            {
                mTitleTxt.text = title;
            }
            if (mInputPhoneTip != null)
            {
                mInputPhoneTip.text = phoneTip;
            }
            if (mConfirmTxt != null)
            {
                mConfirmTxt.text = confirmTxt;
            }
            mSendCodeFun = sendCodeFun;
            mConfirmFun = confirmFun;
        }

        /// <summary>Prefill + lock the number field.</summary>
        public void SetPhoneNum(string phoneNum)
        {
            EnsureInit();
            if (mInputPhone == null)
            {
                return;
            }
            mInputPhone.text = phoneNum;
            mInputPhone.readOnly = true;
        }

        private void OnPullTokenClick()
        {
            EnsureInit();
            string phoneNum = GetPhoneNum();
            // Only emptiness is checked, so any non-empty text is sent as the phone number.
            if (string.IsNullOrEmpty(phoneNum))
            {
                Alert("您输入的手机号码有误");
                return;
            }
            SendPullTokenRequest(phoneNum);
            // The countdown starts even when no send-code callback is set, since
            // SendPullTokenRequest only logs in that case.
            if (mCountDown != null)
            {
                mCountDown.StartCountDown();
            }
        }

        private void SendPullTokenRequest(string phoneNum)
        {
            if (mSendCodeFun != null)
            {
                mSendCodeFun(phoneNum);
            }
            else
            {
                Debug.LogError("[Clone] 获取验证码无fun");
            }
        }

        private void BtnClose()
        {
            // Callbacks are dropped before hiding, so later clicks only log until SetInfo is
            // called again.
            mConfirmFun = null;
            mSendCodeFun = null;
            GetComponent<WindowHost>()?.Hide();
        }

        private void OnSend()
        {
            EnsureInit();
            string phoneNum = GetPhoneNum();
            if (string.IsNullOrEmpty(phoneNum))
            {
                Alert("您输入的手机号码有误");
                return;
            }
            string codeStr = GetToken();
            if (string.IsNullOrEmpty(codeStr))
            {
                Alert("请输入验证码");
                return;
            }
            if (mConfirmFun != null)
            {
                // The phone and code are passed exactly as typed, with no trimming.
                mConfirmFun(phoneNum, codeStr);
            }
            else
            {
                Debug.LogError("[Clone] 发送确认验证码无Fun");
            }
        }

        private string GetPhoneNum()
        {
            return mInputPhone != null ? mInputPhone.text : null;
        }

        private string GetToken()
        {
            return mInputToken != null ? mInputToken.text : null;
        }

        private static void Alert(string text)
        {
            // Text goes through Lang.Tr, so the literals above act as lookup keys.
            WindowApi.ShowAlert(Lang.Tr(text));
        }

        /// <summary>
        /// These are read-only views of the field state. Each is false or null when its node wasn't
        /// found.
        /// </summary>
        public bool PhoneReadOnly => mInputPhone != null && mInputPhone.readOnly;

        public string PhoneText => mInputPhone != null ? mInputPhone.text : null;

        public string TokenText => mInputToken != null ? mInputToken.text : null;
    }
}
