using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Clone.Core;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Clock;
using Clone.Core.App.Wallet;
using Clone.Runtime.Lobby;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime
{
    public static class CloneApp
    {
        /// <summary>
        /// This value is sent as versionNo on every login request.
        /// </summary>
        public static long VersionNo => 19660801L;
        public static FakeWallet Wallet { get; private set; }

        public const string VersionLabel = "V124.1.C_P";
        /// <summary>
        /// This constant is not used in the code here.
        /// </summary>
        public const long LiveGoldScale = 5L;
        private static ILiveClient sLive;

        private const string GuestIdKey = "CloneLive.GuestId";
        private const string GuestPwdKey = "CloneLive.GuestPwd";
        /// <summary>
        /// Credential edits are buffered and written only by FlushGuestEdits. The OffMain logins
        /// never flush, because PlayerPrefs is only written there.
        /// </summary>
        private static readonly GuestCredentialBuffer sGuestEdits = new GuestCredentialBuffer();

        /// <summary>Match/wallet view across the fake and live clients.</summary>
        public static IWalletView WalletView =>
            sLive != null ? (IWalletView)sLive.Wallet : Wallet;

        public static IHttpBackend Backend { get; private set; }
        public static MockHttpBackend MockBackend => Backend as MockHttpBackend;
        public static bool IsLive => sLive != null;

        /// <summary>The live client itself.</summary>
        public static ILiveClient Live => sLive;

        public static ServerClock Clock {
            get;
        } = new ServerClock();
        public static string LiveError { get; private set; }

        public static readonly List<string> Log = new List<string>();
        public static SessionInfo Session { get; private set; }

        static CloneApp()
        {
            Reset();
        }

        /// <summary>
        /// Rebuilds the client state from scratch: server time cleared,
        /// live client, wallet and backend rebuilt, no session.
        /// </summary>
        public static void Reset()
        {
            Clock.SetServerTime(null);
            sLive = null;
            LiveError = null;
            // TryBuildLive always returns true, so Reset always ends with a live client, possibly
            // an unavailable one; the throw below is never reached.
            if (TryBuildLive(out ILiveClient live))
            {
                sLive = live;
                ReferenceAccount = false;
                // The fake wallet is zeroed with gold scale 1; while a live client exists,
                // WalletView reads the live wallet instead.
                Wallet = new FakeWallet(gold: 0, diamond: 0, safeGold: 0, goldScale: 1);
                Backend = live.Backend;
                Session = null;
                return;
            }
            throw new InvalidOperationException(
                "a release player has no mock backend");
        }

        /// <summary>
        /// Builds the live client from the registered production hook, or an
        /// unavailable client when there is none. An unavailable client is
        /// returned (not thrown) so the failure shows up on screen.
        /// </summary>
        private static bool TryBuildLive(out ILiveClient live)
        {
            live = null;
            var production = LiveClientHook.ResolveProduction();
            if (production != null)
            {
                live = production(ProductionArgs());
            }
            else
            {
                live = new UnavailableLiveClient(
                    "this player has no live support");
            }
            // An unavailable client is kept, and its reason is stored in LiveError so the failure
            // can be shown.
            if (live is UnavailableLiveClient no)
            {
                LiveError = no.Why;
                Debug.LogError("[Clone live] " + LiveError + "; every call will fail");
            }
            return true;
        }
        private static string[] ProductionArgs() {
            return Environment.GetCommandLineArgs();
        }
        public static bool ReferenceAccount { get; private set; }
        private static bool VerifyRunRequested() => false;

        private static bool ReferenceAccountRequested() => false;

        public static void Note(string what)
        {
            // The log is locked because SyncServerTime writes to it from a pool thread.
            lock (Log) { Log.Add(what); }
            Debug.Log("[Clone live] " + what);
        }

        /// <summary>One request through the active backend, read as JSON.
        /// Null on a transport failure or a body that is not JSON.</summary>
        public static JObject Send(string path, IDictionary<string, string> query = null,
            bool auth = false)
        {
            // The caller's query is copied so the auth fields added below never change it.
            var args = query != null
                ? new Dictionary<string, string>(query)
                : new Dictionary<string, string>();
            // When auth is asked for without a session, the request goes out without credentials.
            if (auth && Session != null)
            {
                args["userId"] = Session.UserId.ToString(CultureInfo.InvariantCulture);
                args["userToken"] = Session.Token;
            }
            HttpResponse answer = Backend.Send(new HttpRequest(path, args));
            if (answer.NetworkError)
            {
                Note(path + " -> transport failure: " + answer.ErrorMessage);
                return null;
            }
            try
            {
                return JObject.Parse(answer.Body);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                Note(path + " -> not JSON: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// int.MinValue marks a missing answer or a missing "ret", which is never mistaken for
        /// success (0).
        /// </summary>
        public static int Ret(JObject answer) => answer?["ret"] != null
            ? (int)answer["ret"] : int.MinValue;

        /// <summary>Logs in with an account, or registers a new guest when the
        /// account is empty; pending guest credentials are saved afterwards.</summary>
        public static bool LoginAccount(string account, string password, out string error)
        {
            bool ok = LoginAccountCore(account, password, out error);
            FlushGuestEdits();
            return ok;
        }

        private static bool LoginAccountCore(string account, string password, out string error)
        {
            error = null;

            // Each login uses a new key derived from the current Unix seconds; the password is
            // encrypted with that same key.
            string randomKey = PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());

            var login = new Dictionary<string, string>
            {
                ["versionNo"] = VersionNo.ToString(CultureInfo.InvariantCulture),
                ["randomKey"] = randomKey
            };
            // An empty account means register a new guest, with loginType 0 and createNewAccount
            // set to 1.
            if (string.IsNullOrEmpty(account)) {
                login["loginType"] = 0.ToString(CultureInfo.InvariantCulture);
                login["createNewAccount"] = "1";
            } else {
                // Register the account with the mock first; one it already
                // holds keeps its password.
                MockHttpBackend mock = (MockBackend);
                if (mock != null) {
                    // An account the mock already holds throws here, and that exception is ignored
                    // so the existing password stays.
                    try { mock.AddAccount(account, password ?? ""); }
                    catch (InvalidOperationException) {}
                }
                login["loginType"] = 4.ToString(CultureInfo.InvariantCulture);
                login["createNewAccount"] = "0";
                login["accountName"] = account;
                login["userPassword"] = PasswordCodec.Encrypt(password ?? "", randomKey);
            }

            JObject answer = Send("login/login.do", login);
            if (Ret(answer) != 0)
            {
                error = LoginError(answer);
                return false;
            }
            return FinishLogin(answer, account, out error);
        }

        /// <summary>
        /// Guest login: tries the saved guest pair first and registers a new
        /// guest when that pair is refused; pending guest credentials are
        /// saved afterwards.
        /// </summary>
        public static bool LoginGuest(out string error)
        {
            ReadGuestCache(out string cachedId, out string cachedPwd);
            bool ok = LoginGuestCore(cachedId, cachedPwd, out error);
            FlushGuestEdits();
            return ok;
        }

        /// <summary>The saved guest pair from PlayerPrefs.</summary>
        public static void ReadGuestCache(out string id, out string pwd)
        {
            id = null;
            pwd = null;
            try {
                id = PlayerPrefs.GetString(GuestIdKey, "");
                pwd = PlayerPrefs.GetString(GuestPwdKey, "");
            } catch (System.Exception) {}
        }

        /// <summary>Writes the buffered guest credential edits to PlayerPrefs
        /// (deleting or setting the pair) and saves when anything changed.</summary>
        public static void FlushGuestEdits()
        {
            try {
                if (sGuestEdits.FlushTo(
                        () => { PlayerPrefs.DeleteKey(GuestIdKey); PlayerPrefs.DeleteKey(GuestPwdKey); },
                        (id, pwd) => { PlayerPrefs.SetString(GuestIdKey, id); PlayerPrefs.SetString(GuestPwdKey, pwd); }))
                    PlayerPrefs.Save();
            } catch (System.Exception) {}
        }

        public static bool LoginGuestOffMain(string cachedId, string cachedPwd, out string error)
        {
            return LoginGuestCore(cachedId, cachedPwd, out error);
        }

        public static bool LoginAccountOffMain(string account, string password, out string error)
        {
            return LoginAccountCore(account, password, out error);
        }

        private static bool LoginGuestCore(string id, string pwd, out string error)
        {
            error = null;
            if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(pwd))
            {
                string randomKey = PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                var login = new Dictionary<string, string>
                {
                    ["versionNo"] = VersionNo.ToString(CultureInfo.InvariantCulture),
                    ["randomKey"] = randomKey,
                    ["loginType"] = 0.ToString(CultureInfo.InvariantCulture),
                    ["userId"] = id,
                    ["userPassword"] = PasswordCodec.Encrypt(pwd, randomKey),
                    ["createNewAccount"] = 0.ToString(CultureInfo.InvariantCulture)
                };
                JObject answer = Send("login/login.do", login);
                // Apply decides from the transport result and "ret" whether the cached pair was
                // accepted, kept (no answer, or an error not about the credentials), or refused;
                // it may also queue edits into sGuestEdits.
                switch (CachedGuestLogin.Apply(answer != null, Ret(answer), sGuestEdits)) {
                    case CachedGuestVerdict.Accepted:
                        return FinishLogin(answer, account: "", out error);
                    case CachedGuestVerdict.Keep:
                        // A pair the server did not refuse is kept and the error is returned
                        // without registering a new guest.
                        Note("cached guest " + id + " kept: login.do " + (answer == null
                            ? "gave no answer" : "answered " + Msg(answer)));
                        error = LoginError(answer);
                        return false;
                    default:
                        Note("cached guest " + id + " refused (" + Msg(answer)
                            + "): registering a new guest");
                        break;
                }
            }
            // Also reached when no complete pair is saved: both id and password must be non-empty
            // to try the cache.
            return LoginAccountCore("", "", out error);
        }

        /// <summary>
        /// The back half shared by both login paths: commits the session,
        /// buffers a new guest's pair, then game login (with server time),
        /// hall data and hall configs.
        /// </summary>
        private static bool FinishLogin(JObject login, string account, out string error)
        {
            error = null;
            var data = login["data"];
            // The session is set before the follow-up calls because Send(auth: true) reads Session
            // for userId and userToken.
            Session = new SessionInfo
            {
                UserId = (long)data["userId"],
                Token = (string)data["userToken"],
                AccountName = account ?? ""
            };
            string password = data["userPassword"]?.Value<string>();
            // Only a live guest login whose answer carries a password buffers a new pair; account
            // logins and the mock never touch the saved guest.
            if (IsLive && string.IsNullOrEmpty(account) && !string.IsNullOrEmpty(password))
            {
                sGuestEdits.Set(Session.UserId.ToString(CultureInfo.InvariantCulture), password);
            }

            var gameLogin = Send("login/gameLogin.do", auth: true);
            if (Ret(gameLogin) != 0)
            {
                error = LoginError(gameLogin);
                // A failed game login or hall call clears the session, so a half-finished login
                // never counts as logged in.
                Session = null;
                return false;
            }
            Session.GameLogin = (JObject)gameLogin["data"];
            // The game-login reply is turned back into JSON text so the clock sync can read it in
            // the format it parses.
            ServerClockSync.ApplyGameLogin(Clock,
                ServerReply.Parse(gameLogin.ToString(Newtonsoft.Json.Formatting.None)));

            var hall = Send("user/getHallData.do", auth: true);
            if (Ret(hall) != 0)
            {
                error = LoginError(hall);
                Session = null;
                return false;
            }
            Session.Hall = (JObject)hall["data"];
            // Red dots are reset only on login; a plain hall refresh updates them without
            // resetting.
            LobbyRedDots.Reset();
            LobbyRedDots.OnHall(Session.Hall);

            var hallConfigs = Send("config/refreshHallConfigs.do", auth: true);
            // Hall configs are optional: when they fail, the login still succeeds and the old
            // configs stay.
            if (Ret(hallConfigs) == 0)
                Session.HallConfigs = (JObject)hallConfigs["data"];

            LobbyJackpotData.NotifyHallConfig();
            if (IsLive) ApplyLiveBalances();
            Note($"{(IsLive ? "live" : "mock")} login ok: userId {Session.UserId}, "
                + $"account '{Session.AccountName}', gold {WalletView.Gold} x gold_scale {Session.GoldScale}");
            return true;
        }

        /// <summary>Hall user data → live wallet: gold (JQ, else money), cash
        /// gold (diamond) and safe gold (safeJQ), with the session's gold
        /// scale (at least 1).</summary>
        private static void ApplyLiveBalances()
        {
            JToken userData = Session?.Hall?["userData"];
            // JQ is used first and money only when JQ is absent; a missing field counts as 0.
            long goldUnits = (long?)userData?["JQ"] ?? (long?)userData?["money"] ?? 0;
            long cashGoldUnits = (long?)userData?["diamond"] ?? 0;
            long safeJq = (long?)userData?["safeJQ"] ?? 0;
            sLive.ApplyBalances(goldUnits, cashGoldUnits, safeJq,
                Math.Max(1L, Session?.GoldScale ?? 1L));
        }

        /// <summary>
        /// Hall refresh (getHallData.do), optionally with the hall configs;
        /// refreshes the hall data and the balances. False on a failed
        /// refresh, which keeps the old values.
        /// </summary>
        public static bool RefreshLiveHall(bool withConfigs = false)
        {
            if (!IsLive || Session == null) return false;
            var hall = Send("user/getHallData.do", auth: true);
            if (Ret(hall) != 0)
            {
                Note("live hall refresh failed: " + Msg(hall));
                return false;
            }
            Session.Hall = (JObject)hall["data"];
            LobbyRedDots.OnHall(Session.Hall);
            if (withConfigs)
            {
                var hallConfigs = Send("config/refreshHallConfigs.do", auth: true);
                if (Ret(hallConfigs) == 0)
                {
                    Session.HallConfigs = (JObject)hallConfigs["data"];
                    LobbyJackpotData.NotifyHallConfig();
                }
            }
            ApplyLiveBalances();
            Note($"live hall refreshed: gold {WalletView.Gold}");
            return true;
        }

        /// <summary>
        /// Starts a background server-time sync when the clock says one is due.
        /// </summary>
        public static void SyncServerTimeIfDue()
        {
            // TakeResyncDue is checked last, so whatever "due" state it consumes is spent only
            // when a sync can actually start.
            if (!IsLive || Session == null || !Clock.TakeResyncDue()) return;
            // The sync runs on a pool thread so the blocking Send does not stall the main thread.
            Task.Run(SyncServerTime);
        }

        private static void SyncServerTime()
        {
            // The request time is taken before sending, so the sync gets the moment the request
            // left as well as the reply.
            double requestedAt = Clock.RealTime;
            JObject answer = Send("server/getSystemTime.do", auth: true);
            if (answer == null)
            {
                Note("server time sync: no answer, the last sync stays");
                return;
            }
            ServerReply reply = ServerReply.Parse(answer.ToString(Newtonsoft.Json.Formatting.None));
            if (ServerClockSync.ApplySystemTime(Clock, reply, requestedAt))
            {
                Note("server time synced");
                int? zone = ServerClockSync.TimeZoneOf(reply);
                // Session is copied into a local because the main thread may clear it while this
                // sync runs.
                SessionInfo session = Session;
                if (zone.HasValue && session != null)
                    session.FollowServerTimeZone(zone.Value);
            }
            else
            {
                Note("server time sync refused (" + Msg(answer) + "), the last sync stays");
            }
        }

        private static string Msg(JObject answer)
        {
            if (answer == null) return "network failed";
            // When an answer has no msg, the ret code is shown instead, for example "ret -1".
            return answer["msg"]?.Value<string>() ?? "ret " + Ret(answer);
        }

        private static string LoginError(JObject answer)
        {
            return LoginAnswerText.For(answer != null, answer?["msg"]?.Value<string>(), Ret(answer));
        }

        /// <summary>The current session, logging a new guest in first when
        /// there is none.</summary>
        public static SessionInfo EnsureSession()
        {
            // With no session, a new guest is registered; the saved guest pair is not tried. On
            // failure this returns null.
            if (Session == null && !LoginAccount("", "", out string error))
            {
                Debug.LogError("[Clone] guest login failed: " + error);
            }
            return Session;
        }
    }
}
