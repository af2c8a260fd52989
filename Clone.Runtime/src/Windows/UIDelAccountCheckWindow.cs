using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIDelAccountCheckWindow.lua</c>, the password / captcha gate of the
    /// account-deletion flow. The bind state picks which page shows
    /// (<c>SetPageViewByBindState</c>), Confirm sends the page's values as the check request,
    /// and a successful check opens the final agree window.
    /// </summary>
    [PortOf("UIDelAccountCheckWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIDelAccountCheckWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        // The window's own captcha requester, shared by all of its pages.
        private DataPlayerDelAccountInfo.Requester mCaptchaReq;
        private UIDelAccountCheckPhonePwdPage mCurPage;

        private void Awake()
        {
            mCaptchaReq = new DataPlayerDelAccountInfo.Requester(false);
        }

        private void OnDestroy()
        {
            mCaptchaReq?.RemoveAllCb();
        }

        /// <summary>
        /// The currently shown page.
        /// </summary>
        public UIDelAccountCheckPhonePwdPage CurPage => mCurPage;

        public void BeforeShow() { }

        public void OnShow() { }
        public void BeforeHide() { }
        public void OnHide() { }

        private UIDelAccountCheckPhonePwdPage Page(string param) =>
            LuaHost.Of(this).Port<UIDelAccountCheckPhonePwdPage>(param);

        /// <summary>
        /// Hides all three pages, then shows the one that fits the bind state and pre-fills
        /// its inputs.
        /// </summary>
        public void SetPageViewByBindState(bool bindAc, bool bindPhone)
        {
            UIDelAccountCheckPhonePwdPage phonePage = Page("phonePage");
            UIDelAccountCheckPhonePwdPage pwdPage = Page("pwdPage");
            UIDelAccountCheckPhonePwdPage phonePwdPage = Page("phonePwdPage");
            if (phonePage != null) phonePage.gameObject.SetActive(false);
            if (pwdPage != null) pwdPage.gameObject.SetActive(false);
            if (phonePwdPage != null) phonePwdPage.gameObject.SetActive(false);

            switch (Clone.Core.App.Account.DelAccountRules.PageFor(bindAc, bindPhone))
            {
                case Clone.Core.App.Account.DelAccountPage.PhonePwd: mCurPage = phonePwdPage; break;
                case Clone.Core.App.Account.DelAccountPage.Pwd: mCurPage = pwdPage; break;
                case Clone.Core.App.Account.DelAccountPage.Phone: mCurPage = phonePage; break;
            }
            mCurPage.InitInputText(bindPhone);
            mCurPage.gameObject.SetActive(true);
        }

        private void OnEnable() => SubEvent(true);
        private void OnDisable() => SubEvent(false);

        private void SubEvent(bool sub)
        {
            DataPlayerDelAccountInfo.CheckAccountReq.OnResponse -= OnCheckAccountRes;
            if (sub)
            {
                DataPlayerDelAccountInfo.CheckAccountReq.OnResponse += OnCheckAccountRes;
            }
        }

        /// <summary>
        /// Check-account response: a failure goes to the sign-error check; a success opens
        /// the final agree window.
        /// </summary>
        private void OnCheckAccountRes(int code, JObject info)
        {
            if (this == null) return;
            bool ok = code == 0;
            if (!ok)
            {
                DataPlayerDelAccountInfo.CheckRetInfoIsSignErrAndReturnToStart(ok, info);
                return;
            }
            WindowSystem.Current.Show("UIDelAccountAgreeWindow");
        }

        /// <summary>
        /// Requests a captcha for <paramref name="phoneNum"/> through the window's captcha
        /// requester.
        /// </summary>
        public void ReqCaptcha(string phoneNum)
        {
            var urlParam = new Clone.Core.App.Account.DelAccountRequest(
                "captcha/sendCaptcha.do",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    ["phoneNum"] = phoneNum,
                    ["msKey"] = 8.ToString(System.Globalization.CultureInfo.InvariantCulture),
                });
            mCaptchaReq.Request(urlParam, null);
        }

        /// <summary>
        /// The captcha requester the pages listen on.
        /// </summary>
        public DataPlayerDelAccountInfo.Requester GetCaptchaReq() => mCaptchaReq;

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClickConfirm")
            {
                OnClickConfirm();
            }
        }

        /// <summary>
        /// Gates on the current page's <c>Valid()</c>, collects its inputs and sends the
        /// check request.
        /// </summary>
        private void OnClickConfirm()
        {
            if (mCurPage == null || !mCurPage.Valid()) return;
            mCurPage.GetInputs(out string phone, out string captcha, out string acName, out string acPwd);
            DataPlayerDelAccountInfo.ReqCheckAccount(phone, captcha, acName, acPwd);
        }
    }
}
