using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Login;

/// <summary>
/// The login click flow: account, guest and register logins, then the
/// transition to the lobby.
/// </summary>
public static class LoginFlow
{
    /// <summary>
    /// The simulated latency before a mock login resolves.
    /// </summary>
    public const float MockLatencySeconds = 0.4f;

    /// <summary>
    /// The realtime wait after a successful login before time is frozen.
    /// </summary>
    public const float CoverSeconds = 0.3f;

    /// <summary>
    /// The realtime wait with time frozen before the lobby loads.
    /// </summary>
    public const float FreezeSeconds = 0.1f;

    // The "a login chain is already running" gate: re-entry is ignored.
    private static bool sRunning;

    // Live logins run on a worker thread; mock logins resolve on the main
    // thread.
    private static bool UseWorker => CloneApp.IsLive;

    /// <summary>
    /// The account login with the given credentials.
    /// </summary>
    /// <param name="account">The account name.</param>
    /// <param name="pwd">The account password.</param>
    public static void AccountLogin(string account, string pwd)
        => Start(register: false, account, pwd, inviteUserId: 0);

    /// <summary>The guest login: no credentials are passed.</summary>
    public static void GuestLogin() => Start(register: false, null, null, 0, guest: true);

    /// <summary>
    /// Registers a new account, then logs it in.
    /// </summary>
    /// <param name="account">The account name.</param>
    /// <param name="pwd">The account password.</param>
    /// <param name="inviteUserId">The 推广码 the register chain rode.</param>
    public static void Register(string account, string pwd, long inviteUserId)
        => Start(register: true, account, pwd, inviteUserId);

    /// <summary>
    /// Shared body of the logins: gates re-entry and runs the chain.
    /// <paramref name="guest"/> routes the guest login.
    /// </summary>
    private static void Start(bool register, string? account, string? pwd,
        long inviteUserId, bool guest = false)
    {
        // A second click while a chain runs is dropped silently, not queued. The flag is cleared
        // only on chain failure or just before the lobby loads.
        if (sRunning)
        {
            return;
        }

        CloneRunner.Run(Chain(register, account, pwd, inviteUserId, guest));
    }

    /// <summary>
    /// Shows the block window, runs the login, alerts on failure; on
    /// success waits out the cover, freezes time and loads the lobby.
    /// </summary>
    private static System.Collections.IEnumerator Chain(
        bool register, string? account, string? pwd,
        long inviteUserId, bool guest)
    {
        // Set inside the coroutine, not in Start, so two Starts in the same frame before the
        // coroutine's first step could both pass the gate if CloneRunner defers it.
        sRunning = true;
        WindowApi.ShowBlockWindow();

        string? error = null;
        bool ok;
        if (UseWorker)
        {
            // The guest cache is read on the main thread and only the values are passed to the
            // worker.
            CloneApp.ReadGuestCache(out var cachedId, out var cachedPwd);
            var task = Task.Run(() =>
            {
                string? workerError;
                var result = guest
                    ? CloneApp.LoginGuestOffMain(cachedId, cachedPwd, out workerError)
                    : register
                        ? RegisterOnMock(account!, pwd!, inviteUserId, out workerError)
                        : CloneApp.LoginAccountOffMain(account!, pwd!, out workerError);
                return (result, workerError);
            });
            // Polls once per frame so the main thread keeps rendering while the worker blocks.
            while (!task.IsCompleted)
            {
                yield return null;
            }

            // A thrown worker leaves error null, so the generic network alert is shown below.
            if (task.IsFaulted)
            {
                ok = false;
                UnityEngine.Debug.LogException(task.Exception?.GetBaseException());
            }
            else
            {
                (ok, error) = task.Result;
            }

            // Runs after every live attempt, success or failure, back on the main thread.
            CloneApp.FlushGuestEdits();
        }
        else
        {
            // Realtime wait, so it still elapses if timeScale is already zero.
            yield return new UnityEngine.WaitForSecondsRealtime(MockLatencySeconds);
            ok = guest ? CloneApp.LoginGuest(out error) :
                register ? RegisterOnMock(account!, pwd!, inviteUserId, out error) :
                CloneApp.LoginAccount(account!, pwd!, out error);
        }

        if (!ok)
        {
            sRunning = false;
            // Only the guest path resets the click gate here; the account and register windows
            // manage their own state.
            if (guest)
            {
                LoginWindowPc.ResetClickState();
            }

            WindowApi.HideBlockWindow();
            // Falls back to the generic network message when the backend gave no text.
            WindowApi.ShowAlert(error ?? Lang.Tr("网络连接失败，请检查网络后重试"));
            yield break;
        }

        CloneApp.Note((register ? "register" : "login") + " ok -> lobby transition");
        UITouchFeedbackWindow.HideClickEff();

        // One frame lets the hidden click effect take effect before the cover wait starts.
        yield return null;
        yield return new UnityEngine.WaitForSecondsRealtime(CoverSeconds);

        // Time stays frozen into the lobby load; nothing here restores timeScale.
        UnityEngine.Time.timeScale = 0f;
        yield return new UnityEngine.WaitForSecondsRealtime(FreezeSeconds);

        // Cleared before the load call so a failure inside LoadLobby does not leave logins
        // blocked.
        sRunning = false;
        SceneFlow.LoadLobby();
    }

    /// <summary>
    /// Sends the register request ("login/login.do", type 4,
    /// createNewAccount "1", the password encrypted with a fresh random
    /// key), then logs the new account in.
    /// </summary>
    private static bool RegisterOnMock(string account, string pwd,
        long inviteUserId, out string? error)
    {
        error = null;
        // The key is derived from the current Unix seconds, and the same key both goes in
        // randomKey and encrypts the password, so the server can decrypt it.
        var randomKey = PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        var parameters = new Dictionary<string, string>
        {
            ["versionNo"] = CloneApp.VersionNo.ToString(
                System.Globalization.CultureInfo.InvariantCulture),
            ["randomKey"] = randomKey,
            ["loginType"] = LoginWindowPc.ACCOUNT.ToString(
                System.Globalization.CultureInfo.InvariantCulture),
            ["createNewAccount"] = "1",
            ["accountName"] = account,
            ["userPassword"] = PasswordCodec.Encrypt(pwd ?? "", randomKey),
            ["inviteUserId"] = inviteUserId.ToString(
                System.Globalization.CultureInfo.InvariantCulture),
        };

        var answer = CloneApp.Send("login/login.do", parameters, false);
        // Any nonzero ret fails, and the backend's msg, if any, becomes the alert text.
        if (CloneApp.Ret(answer) != 0)
        {
            error = answer?["msg"]?.ToString();
            return false;
        }

        // Runs the account login directly; on the worker path this is already off the main thread.
        return CloneApp.LoginAccountOffMain(account, pwd, out error);
    }
}
