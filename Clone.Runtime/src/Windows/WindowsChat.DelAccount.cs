using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Clone.Core.App.Account;

namespace Clone.Runtime.Windows;

/// <summary>Ports <c>DataPlayerDelAccountInfo</c> onto the live session. The Requester sends one
/// request at a time: block window, a fixed 0.4s wait, then the send through CloneApp.Send.</summary>
public static class DataPlayerDelAccountInfo
{
    /// <summary>Set after a successful delete so the delete alert is shown once later; cleared when
    /// shown and on reset.</summary>
    public static bool ShowDelAccountAlert;

    /// <summary>ResCode.Success / Error(-1) / Fail(-2): the answer codes passed to OnResponse.</summary>
    public const int CodeSuccess = 0;
    public const int CodeError = -1;
    public const int CodeFail = -2;

    /// <summary>Resets the flag, the session and the response callbacks at startup.</summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        ShowDelAccountAlert = false;
        // A new session replaces the old flow state, so a domain reload never keeps a
        // half-finished delete.
        sSession = NewSession();
        StartDeleteReq.RemoveAllCb();
        CheckAccountReq.RemoveAllCb();
        FinalDeleteReq.RemoveAllCb();
    }

    private static DelAccountSession NewSession() =>
        new DelAccountSession(() => System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());

    /// <summary>The delete flow state shared by all delete windows.</summary>
    public static DelAccountSession Session => sSession;

    private static DelAccountSession sSession = NewSession();

    /// <summary>Requester: serialized sends; <c>OnResponse(code, info)</c> carries the answer code.</summary>
    public sealed class Requester
    {
        private readonly bool mShowBlock;
        private int mRequestingNum;

        public Requester(bool showBlock)
        {
            mShowBlock = showBlock;
        }

        public event Action<int, JObject> OnResponse;

        public void RemoveAllCb()
        {
            OnResponse = null;
        }

        /// <summary>Starts the coroutine; returns false when a request is already in flight
        /// (double-submit protection).</summary>
        public bool Request(DelAccountRequest req, Action<bool, JObject> cb = null)
        {
            // Only one request can be in flight per Requester; a second call in the meantime
            // returns false and its callback never runs.
            if (mRequestingNum >= 1) return false;
            mRequestingNum++;
            CloneRunner.Run(Run(req, cb));
            return true;
        }

        private IEnumerator Run(DelAccountRequest req, Action<bool, JObject> cb)
        {
            if (mShowBlock) WindowApi.ShowBlockWindow();
            // Realtime wait, so a paused timeScale does not hold the request back.
            yield return new WaitForSecondsRealtime(MockLatencySeconds);

            var info = CloneApp.Send(req.Path, req.Query, auth: true);
            // The block window is hidden and the counter dropped before any callback runs, so a
            // callback may start the next request on the same Requester.
            if (mShowBlock) WindowApi.HideBlockWindow();
            mRequestingNum--;

            // A null answer reports CodeError to both cb and OnResponse, with no info.
            if (info == null)
            {
                cb?.Invoke(false, null);
                OnResponse?.Invoke(CodeError, null);
                HttpResult.Ok(null);
                yield break;
            }

            // Only a ret of 0 counts as success; every other ret goes out as CodeFail with the
            // answer attached.
            if (CloneApp.Ret(info) == 0)
            {
                cb?.Invoke(true, info);
                OnResponse?.Invoke(CodeSuccess, info);
            }
            else
            {
                cb?.Invoke(false, info);
                OnResponse?.Invoke(CodeFail, info);
                HttpResult.Ok(info);
            }
        }
    }

    /// <summary>Fixed wait before each request is sent.</summary>
    public const float MockLatencySeconds = 0.4f;

    /// <summary>
    /// Separate requesters, so each step of the flow has its own in-flight guard.
    /// </summary>
    public static readonly Requester StartDeleteReq = new Requester(showBlock: true);
    public static readonly Requester CheckAccountReq = new Requester(showBlock: true);
    public static readonly Requester FinalDeleteReq = new Requester(showBlock: true);

    /// <summary>
    /// Null unless data is an object holding a string sign, so a failed answer passes a null sign
    /// to the session.
    /// </summary>
    private static string SignOf(JObject info) =>
        info?["data"] is JObject d && d["sign"]?.Type == JTokenType.String ? (string) d["sign"] : null;

    /// <summary>Shows the delete alert once when the flag is set.</summary>
    public static void ShowDelAccountAlertIfSet()
    {
        if (!ShowDelAccountAlert) return;
        // Cleared before the alert opens, so the alert shows once even if this is called again
        // while it is up.
        ShowDelAccountAlert = false;
        WindowApi.ShowAlert(Lang.Tr("账号删除请求成功，账号将在30天后自动删除"));
    }

    public static void ReqCheckAccount(string phone, string captcha, string acName, string acPwd)
    {
        var req = sSession.ReqCheckAccount(phone, captcha, acName, acPwd);
        // The callback runs on failure too, with suc false and possibly a null info.
        CheckAccountReq.Request(req, (suc, info) => sSession.OnCheckAccountAnswer(suc, SignOf(info)));
    }

    public static void ReqFinalDelete()
    {
        FinalDeleteReq.Request(sSession.ReqFinalDelete());
    }

    public static void ReqStartDelete()
    {
        StartDeleteReq.Request(sSession.ReqStartDelete(), (suc, info) =>
            sSession.OnStartDeleteAnswer(suc, SignOf(info)));
    }

    /// <summary>Checks the answer's ret against the sign-error rule and, on a hit, hides the delete
    /// windows listed in DelAccountRules.ReturnToStartCloses.</summary>
    public static void CheckRetInfoIsSignErrAndReturnToStart(bool suc, JObject info)
    {
        // A missing ret stays null rather than becoming 0, which would read as success.
        int? ret = info?["ret"] != null ? (int?) (long?) info["ret"] : null;
        if (!DelAccountRules.SignErrorReturnsToStart(suc, ret)) return;
        foreach (var name in DelAccountRules.ReturnToStartCloses)
        {
            WindowSystem.Current.Hide(name);
        }
    }

    /// <summary>Builds the bind info from the login's accountInfo.</summary>
    public static BindInfo GetBindInfo()
    {
        var ac = CloneApp.Session?.GameLogin?["accountInfo"];
        var info = new BindInfo();
        var mobile = ac != null && ac["bindMobile"]?.Type == JTokenType.String ? (string) ac["bindMobile"] : null;
        // A missing bindValue gives 0; a bindValue that is not a number throws on the cast.
        var value = ac?["bindValue"] != null ? (long) ac["bindValue"] : 0L;
        info.SetInfo(mobile, value, null, null);
        return info;
    }
}
