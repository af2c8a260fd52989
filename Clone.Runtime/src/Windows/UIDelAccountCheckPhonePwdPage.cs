using Clone.Runtime.Login;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDelAccountCheckPhonePwdPage.lua</c>: one page of
    /// <c>UIDelAccountCheckWindow</c>. A page holds an account + password row, a phone +
    /// captcha row, or both; <c>Valid</c> gates the window's Confirm button, and a
    /// successful send-captcha response starts the countdown.
    /// </summary>
    [PortOf("UIDelAccountCheckPhonePwdPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDelAccountCheckPhonePwdPage : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private UIDelAccountCheckWindow mWin;
        private BaseAccountInputText mAcInput;        // account row
        private BaseAccountInputText mPwdInput;       // password row
        private TMP_InputField mPhoneInput;
        private TMP_InputField mCaptchaInput;
        private UICountDown mCountDown;
        /// <summary>
        /// Once set, Resolve never looks the ports up again, so a port missing at the first call
        /// stays null for the component's lifetime.
        /// </summary>
        private bool mResolved;

        private void Resolve()
        {
            if (mResolved) return;
            mResolved = true;
            mHost = LuaHost.Of(this);
            mWin = mHost.Port<UIDelAccountCheckWindow>("win");
            mAcInput = mHost.Port<BaseAccountInputText>("acInput");
            mPwdInput = mHost.Port<BaseAccountInputText>("pwdInput");
            mPhoneInput = mHost.Obj<TMP_InputField>("phoneInput");
            mCaptchaInput = mHost.Obj<TMP_InputField>("captchaInput");
            mCountDown = mHost.Port<UICountDown>("countDown");
        }

        private bool IsPageContainsPhone()
        {
            Resolve();
            // Which inputs are present decides the page type. A page with phoneInput must also
            // have captchaInput, and one with acInput must have pwdInput, because Valid and
            // GetInputs read them without null checks.
            return mPhoneInput != null;
        }

        private bool IsPageContainsAccount()
        {
            Resolve();
            return mAcInput != null;
        }

        /// <summary>
        /// The phone row's text, or null on pages without a phone row.
        /// </summary>
        public string PhoneText
        {
            get
            {
                if (!IsPageContainsPhone()) return null;
                return mPhoneInput.text;
            }
        }

        /// <summary>
        /// Pre-fills the bound phone number when the account has one bound; pages for
        /// unbound phones are left as they are.
        /// </summary>
        public void InitInputText(bool bindPhone)
        {
            Resolve();
            if (!bindPhone) return;
            string mobile = DataPlayerDelAccountInfo.GetBindInfo().BindMobile;
            if (mobile != null && mPhoneInput != null)
            {
                mPhoneInput.text = mobile;
            }
            else
            {
                // This branch also runs when the page has no phone row, not only when the bound
                // mobile is null.
                Debug.LogError("[Clone windows] account deletion: bindMobile is nil");
            }
        }

        private void OnEnable()
        {
            // Only pages with a phone row subscribe, so account-only pages never start a
            // countdown.
            if (IsPageContainsPhone()) SubEvent(true);
        }

        private void OnDisable()
        {
            if (IsPageContainsPhone()) SubEvent(false);
        }

        private void SubEvent(bool sub)
        {
            // Every page listens on the window's one captcha requester.
            if (mWin == null) return;
            // mWin is set here only because IsPageContainsPhone in OnEnable/OnDisable has already
            // called Resolve.
            var req = mWin.GetCaptchaReq();
            if (req == null) return;
            // Remove-then-add keeps a single handler per page even if OnEnable repeats.
            req.OnResponse -= OnReqCapRes;
            if (sub) req.OnResponse += OnReqCapRes;
        }

        /// <summary>
        /// The send-captcha response: a success starts the countdown.
        /// </summary>
        private void OnReqCapRes(int code, JObject info)
        {
            if (this == null) return;
            if (code != 0) return;
            // Every subscribed page reacts to any successful response from the shared requester,
            // whichever page sent the request.
            if (mCountDown != null) mCountDown.StartCountDown();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClickSend")
            {
                OnClickSend();
            }
        }

        // Sends a captcha to the entered phone number; an empty number only shows a tip.
        private void OnClickSend()
        {
            Resolve();
            string phone = mPhoneInput != null ? mPhoneInput.text : "";
            if (!ValidPhone(phone)) return;
            // This requires the "win" port to be set on pages that have a phone row.
            mWin.ReqCaptcha(phone);
        }

        public bool Valid()
        {
            // Checks return at the first failing field, so at most one phone or captcha tip is
            // shown per call.
            if (IsPageContainsAccount())
            {
                if (!mAcInput.IsValid()) return false;
                if (!mPwdInput.IsValid()) return false;
            }
            if (IsPageContainsPhone())
            {
                if (!ValidPhone(mPhoneInput.text)) return false;
                if (!ValidCaptcha(mCaptchaInput.text)) return false;
            }
            return true;
        }

        /// <summary>
        /// The page's values for the check request: phone/captcha from the phone row,
        /// account/password from the account row (empty strings on pages without the row).
        /// </summary>
        public void GetInputs(out string phone, out string captcha, out string acName, out string acPwd)
        {
            // Rows the page lacks come back as empty strings, never null.
            phone = ""; captcha = ""; acName = ""; acPwd = "";
            if (IsPageContainsPhone())
            {
                phone = mPhoneInput.text;
                captcha = mCaptchaInput.text;
            }
            if (IsPageContainsAccount())
            {
                acName = mAcInput.GetText();
                acPwd = mPwdInput.GetText();
            }
        }

        /// <summary>
        /// Empty captcha: shows a tip and fails.
        /// </summary>
        private bool ValidCaptcha(string str)
        {
            if (string.IsNullOrEmpty(str)) { ShowTips("请输入验证码"); return false; }
            return true;
        }

        /// <summary>
        /// Only the null/empty check; any non-empty number passes.
        /// </summary>
        private bool ValidPhone(string str)
        {
            if (string.IsNullOrEmpty(str)) { ShowTips("请输入手机号"); return false; }
            return true;
        }

        private static void ShowTips(string str)
        {
            // The literal source text is passed as the lookup key for Lang.Tr.
            WindowApi.ShowAlert(Lang.Tr(str));
        }
    }
}
