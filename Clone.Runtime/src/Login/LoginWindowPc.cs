using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Login;

/// <summary>
/// 登录界面_new — the login window's PC layout.
///
/// Shows the login-type buttons the backend offers, routes their clicks,
/// and handles the exit, customer service, notice, contact-us, privacy,
/// user-agreement and clear-cache buttons.
/// </summary>
[PortOf("LoginWindowPc.lua")]
[RequireComponent(typeof(LuaHost))]
public class LoginWindowPc : MonoBehaviour, IClickHandler, IWindowEvents
{
    // The lua constants.
    /// <summary>LuaUIDefine.REGISTER (-2): the register login type.</summary>
    public const int REGISTER = -2;

    /// <summary>LuaUIDefine.OTHER (0): the mock type.</summary>
    public const int OTHER = 0;

    /// <summary>LuaUIDefine.FB (1): the FB login type.</summary>
    public const int FB = 1;

    /// <summary>LuaUIDefine.GOOGLE (2): the Google login type.</summary>
    public const int GOOGLE = 2;

    /// <summary>LuaUIDefine.PHONE_NUM (3): the phone login type.</summary>
    public const int PHONE_NUM = 3;

    /// <summary>LuaUIDefine.ACCOUNT (4): the account login type.</summary>
    public const int ACCOUNT = 4;

    /// <summary>LuaUIDefine.APPLE (5): the Apple login type.</summary>
    public const int APPLE = 5;

    /// <summary>LuaUIDefine.HM (6): the HM login type.</summary>
    public const int HM = 6;

    private LuaHost mHost = null!;

    private GameObject? mClear;

    private GameObject? mPcLoginGroup;

    private GameObject? mPhoneLoginGroup;

    private GameObject? mGoBtnContactUs;

    private readonly Dictionary<int, LuaHost> mPcLoginTypeBtnDic = new();
    private readonly Dictionary<int, LuaHost> mPhoneLoginTypeBtnDic = new();

    /// <summary>The latest contact-us URL answer.</summary>
    private string? mContactUsUrl;

    private string? mPrivacyUrl;

    private string? mUserUrl;

    private bool mIsUserFirstUrl;

    private bool mAwake;

    private const bool IsWindows = true;

    private const bool IsTest = false;

    /// <summary>
    /// Guarded because OnEnable calls Awake directly to be sure setup happens before
    /// ResetLoginType, and Unity then calls it too.
    /// </summary>
    private void Awake()
    {
        if (mAwake)
        {
            return;
        }

        mAwake = true;
        mHost = LuaHost.Of(this);
        mClear = mHost.Go("clear");
        mPcLoginGroup = mHost.Go("pcLoginGroup");
        mPhoneLoginGroup = mHost.Go("phoneLoginGroup");
        mGoBtnContactUs = mHost.Go("goBtnContactUs");
        InitBtnDic();
        // The clear-cache control starts hidden; nothing in this class shows it again.
        if (mClear != null)
        {
            mClear.SetActive(false);
        }
    }

    private void Start()
    {
        // The 客服 widget starts hidden and is shown only once the
        // contact-us URL answers success.
        if (mGoBtnContactUs != null)
        {
            // Hidden before any answer, so a failed or empty fetch leaves it hidden.
            mGoBtnContactUs.SetActive(false);
        }

        // Live fetches off the main thread; the mock answers in place.
        if (CloneApp.IsLive)
        {
            CloneRunner.Run(FetchContactUsUrl());
        }
        else
        {
            var answer0 = CloneApp.Send("config/getContactUsUrl.do", null, false);
            // The mock path checks HttpResult.Ok for the URL but Ret for success, so success with
            // no URL still hides the widget.
            string? url0 = HttpResult.Ok(answer0) && answer0!["data"] is { } d &&
                d["url"] is { } u ? u.Value<string>() : null;
            OnGetContactUsUrl(CloneApp.Ret(answer0) == 0, url0);
        }
    }

    private IEnumerator FetchContactUsUrl()
    {
        var task = Task.Run(() => CloneApp.Send("config/getContactUsUrl.do", null, false));
        while (!task.IsCompleted)
        {
            yield return null;
        }

        // The window may be destroyed while the request ran; Unity's overloaded null check catches
        // that.
        if (this == null)
        {
            yield break;
        }

        // A thrown request becomes a null answer, which the ret check is expected to treat as
        // failure.
        var answer = task.IsFaulted ? null : task.Result;
        OnGetContactUsUrl(
            CloneApp.Ret(answer) == 0,
            answer?["data"]?["url"] is { } u ? u.Value<string>() : null);
    }

    // Clears the live login-type state between play-mode runs.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        // Statics survive play-mode restarts when domain reload is off; without this a stale list
        // or a stuck fetching flag would persist.
        sLiveLoginTypes = null;
        sLoginTypeFetching = false;
        sLatest = null;
    }

    private IEnumerator FetchLoginTypes()
    {
        // Waits one frame before the first request.
        yield return null;

        // Polls until the login types arrive, backing off between attempts.
        var retry = new LoginTypeRetry();
        while (true)
        {
            var task = Task.Run(() => CloneApp.Send("login/getLoginType.do", null, false));
            while (!task.IsCompleted)
            {
                yield return null;
            }

            // A faulted request and an unreadable answer are both retried; only a parsed list,
            // even an empty one, ends the loop.
            var parsed = task.IsFaulted ? null : ParseLoginTypes(task.Result);
            if (parsed != null)
            {
                sLiveLoginTypes = parsed;
                break;
            }

            var delay = retry.OnFailure(out var toast);
            if (toast)
            {
                WindowApi.ShowAlert(Lang.Tr("网络连接失败，请检查网络后重试"));
            }

            // The delay and when to toast come from LoginTypeRetry.
            yield return new WaitForSecondsRealtime((float)delay);
            // Checked after each wait, so a destroyed window stops the polling; sLoginTypeFetching
            // is then cleared, and the next enabled window starts a fresh fetch.
            if (this == null)
            {
                break;
            }
        }

        sLoginTypeFetching = false;
        // Refreshes whichever window enabled last, which may not be the one that started the
        // fetch.
        if (sLiveLoginTypes != null && sLatest != null)
        {
            sLatest.ResetLoginType();
        }
    }

    /// <summary>Reads the login types from the answer's data array.
    /// Returns null on an unreadable shape (treated as a failed request,
    /// never as "no types"), at which the requester asks again.</summary>
    private static List<int>? ParseLoginTypes(JObject? answer)
    {
        try
        {
            if (answer?["data"] is not JArray data)
            {
                return null;
            }

            var parsed = new List<int>();
            foreach (var type in data)
            {
                // A non-integer entry throws here and fails the whole list.
                parsed.Add(type.Value<int>());
            }

            return parsed;
        }
        catch (Exception error)
        {
            CloneApp.Note("getLoginType.do: unreadable answer (" +
                          error.GetType().Name + "), asking again");
            return null;
        }
    }

    /// <summary>
    /// Makes sure Awake has run, then refreshes the login-type buttons.
    /// </summary>
    private void OnEnable()
    {
        // OnEnable can run before Awake's setup is visible to ResetLoginType, so Awake is forced
        // first; the guard keeps it to one run.
        Awake();
        ResetLoginType();
    }

    private void InitBtnDic()
    {
        // Each child carrying a "loginType" value is registered under that
        // type and starts hidden; ResetLoginType activates per the list.
        void FindBtn(Dictionary<int, LuaHost> dic, GameObject? parent)
        {
            if (parent == null)
            {
                return;
            }

            foreach (var child in parent.GetComponentsInChildren<LuaHost>(true))
            {
                // The parent is skipped even if it carries a loginType.
                if (child.gameObject != parent && child.Get("loginType") != null)
                {
                    // Two children with the same type keep only the last found; the earlier one
                    // stays hidden for good.
                    dic[child.Int("loginType", OTHER)] = child;
                    child.gameObject.SetActive(false);
                }
            }
        }

        FindBtn(mPcLoginTypeBtnDic, mPcLoginGroup);
        FindBtn(mPhoneLoginTypeBtnDic, mPhoneLoginGroup);
    }

    /// <summary>
    /// Resolves the offered login types (live: the fetched set, empty
    /// until it arrives; mock: asked in place), hides every PC button and
    /// shows those offered. The register button shows only when the
    /// account type is offered.
    /// </summary>
    public void ResetLoginType()
    {
        List<int> ids;
        if (CloneApp.IsLive)
        {
            sLatest = this;
            // Until the fetch lands, an empty list hides every PC button, register included.
            ids = sLiveLoginTypes ?? new List<int>();
            if (sLiveLoginTypes == null && !sLoginTypeFetching)
            {
                sLoginTypeFetching = true;
                CloneRunner.Run(FetchLoginTypes());
            }
        }
        else
        {
            ids = OpenLoginTypes();
        }

        foreach (var btn in mPcLoginTypeBtnDic.Values)
        {
            btn.gameObject.SetActive(false);
        }

        foreach (var id in ids)
        {
            if (mPcLoginTypeBtnDic.TryGetValue(id, out var btn))
            {
                btn.gameObject.SetActive(true);
            }
        }

        // Register is hidden again even when REGISTER is listed, then shown only if ACCOUNT is
        // offered.
        if (mPcLoginTypeBtnDic.TryGetValue(REGISTER, out var registerBtn))
        {
            registerBtn.gameObject.SetActive(false);
            foreach (var id in ids)
            {
                if (id == ACCOUNT)
                {
                    registerBtn.gameObject.SetActive(true);
                }
            }
        }
    }

    // The live login-type set, fetched once per launch.
    private static List<int>? sLiveLoginTypes;
    private static bool sLoginTypeFetching;
    private static LoginWindowPc? sLatest;

    /// <summary>
    /// The mock login-type list, asked in place; empty when the answer
    /// carries no data array.
    /// </summary>
    private static List<int> OpenLoginTypes()
    {
        var types = new List<int>();
        if (CloneApp.Send("login/getLoginType.do", null, false) is { } answer &&
            answer["data"] is JArray data)
        {
            foreach (var type in data)
            {
                types.Add(type.Value<int>());
            }
        }

        return types;
    }

    /// <summary>The contact-us answer: on success the 客服 widget is shown
    /// exactly when the URL is non-empty.</summary>
    private void OnGetContactUsUrl(bool success, string? url)
    {
        if (!success)
        {
            return;
        }

        mContactUsUrl = url;
        if (mGoBtnContactUs != null)
        {
            mGoBtnContactUs.SetActive(!string.IsNullOrEmpty(mContactUsUrl));
        }
    }

    public void BeforeShow()
    {
    }

    public void OnShow()
    {
        // Each showing reopens the gate, so a failed flow that left it closed is undone.
        ResetClickState();
        DataPlayerDelAccountInfo.ShowDelAccountAlertIfSet();
    }

    public void BeforeHide()
    {
    }

    public void OnHide()
    {
    }

    public void OnButtonClick(string clicked, LuaHost target)
    {
        // Any click from a child host is treated as a login-type click, whatever its name.
        if (target != null && target != mHost)
        {
            OnLoginTypeClick(target);
            return;
        }

        switch (clicked)
        {
            case "BtnExit":
                CloneApp.Note("BtnExit -> exit confirm");
                QuitGuard.ExitGame();
                return;

            case "BtnCustomer":
                WindowSystem.Current.Show("UICustomerServiceWindow");
                return;

            case "BtnNotice":
                NoticeWindowData.PullNoticeInfo(() =>
                {
                    WindowSystem.Current.Show("NoticeWindow");
                });
                return;

            case "BtnContactUs":
                OpenUrl(mContactUsUrl);
                return;

            case "OnClickPrivacyTxt":
                OnClickPrivacyTxt();
                return;

            case "OnClickUserTxt":
                OnClickUserTxt();
                return;

            case "Clear":
                // Deletes every PlayerPrefs key, not just login data.
                PlayerPrefs.DeleteAll();
                return;

            default:
                Toast.NotInCloneYet(clicked);
                return;
        }
    }

    /// <summary>
    /// Port of OnClickPrivacyTxt: with no cached URL the privacy config is
    /// fetched and then opened; otherwise the cached privacy URL opens.
    /// </summary>
    private void OnClickPrivacyTxt()
    {
        if (mPrivacyUrl == null)
        {
            // Records which page to open once the fetch returns.
            mIsUserFirstUrl = false;
            GetPrivacyUserUrl();
        }
        else
        {
            OpenPrivacyUserUrl(false);
        }
    }

    private void OnClickUserTxt()
    {
        if (mUserUrl == null)
        {
            mIsUserFirstUrl = true;
            GetPrivacyUserUrl();
        }
        else
        {
            OpenPrivacyUserUrl(true);
        }
    }

    /// <summary>The GetPrivacyUserUrl parse: data.privacyUrl and
    /// data.userUrl, each assigned only when present and not JSON null;
    /// then the requested page opens.</summary>
    private void GetPrivacyUserUrl()
    {
        // A failed answer opens nothing, and the URLs stay null, so the next click asks again.
        var answer = CloneApp.Send("config/getPrivacyUrl.do", null, false);
        if (!HttpResult.Ok(answer))
        {
            return;
        }

        var data = answer!["data"];
        if (data is { Type: JTokenType.Object })
        {
            if (data["privacyUrl"] is { Type: not JTokenType.Null } p)
            {
                mPrivacyUrl = (string)p;
            }

            if (data["userUrl"] is { Type: not JTokenType.Null } u)
            {
                mUserUrl = (string)u;
            }
        }

        // Opens the privacy page when the user page was asked for but the answer held no user URL.
        OpenPrivacyUserUrl(mIsUserFirstUrl);
    }

    /// <summary>isUser and a known user URL opens the user page, else the
    /// privacy page when known; nothing otherwise.</summary>
    private void OpenPrivacyUserUrl(bool isUser)
    {
        if (isUser && mUserUrl != null)
        {
            OpenWeb(mUserUrl);
            return;
        }

        if (mPrivacyUrl != null)
        {
            OpenWeb(mPrivacyUrl);
        }
    }

    /// <summary>
    /// The OpenUrl port: records the address and reports it; the clone
    /// opens nothing outside the app.
    /// </summary>
    private static void OpenUrl(string? url)
    {
        LastOpenedUrl = url;
        CloneApp.Note("open url: " + url + " (not opened: the clone never leaves the app)");
        Toast.NotInCloneYet("open " + (string.IsNullOrEmpty(url) ? "(no address)" : url) +
                            " (no network in the clone)");
    }

    /// <summary>The last OpenUrl argument.</summary>
    public static string? LastOpenedUrl { get; private set; }

    private static void OpenWeb(string? url)
    {
        OpenUrl(url);
    }

    private void OnLoginTypeClick(LuaHost btn)
    {
        switch (btn.luaCode)
        {
            // 注册 opens the register window.
            case "LoginWindowRegisterBtn.lua":
                WindowSystem.Current.Show("UIRegisterAccountWindow");
                return;

            // 手机 opens VerifyCodeWindow — not installed.
            case "LoginWindowPhoneBtn.lua":
                Toast.NotInCloneYet("156 VerifyCodeWindow (mobile only)");
                return;
        }

        // The remaining login clicks are gated: one at a time until the
        // click state is reset.
        if (!CanClick)
        {
            return;
        }

        // Closed before dispatch; the account-window and guest paths leave it closed until
        // ResetClickState runs.
        CanClick = false;

        switch (btn.luaCode)
        {
            // 账号登录 opens the account login window; 游客 is the guest flow.
            case "LoginWindowAccountBtn.lua":
                WindowSystem.Current.Show("UIAccountLoginWindow");
                return;

            case "LoginWindowTouristLoginBtn.lua":
                LoginFlow.GuestLogin();
                return;
        }

        // Unhandled types reopen the gate at once, so a click on them never locks later clicks.
        Toast.NotInCloneYet(btn.luaCode + " login");
        ResetClickState();
    }

    /// <summary>
    /// Port of LoginData.SetCanClick: whether a login-type click is
    /// currently accepted.
    /// </summary>
    public static bool CanClick = true;

    /// <summary>The static port of LoginData.SetCanClick.</summary>
    public static void ResetClickState()
    {
        CanClick = true;
    }
}
