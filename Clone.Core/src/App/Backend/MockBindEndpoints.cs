using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Clone.Core.App.Account;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Backend {
/// <summary>
/// The bindings one account keeps between requests.
/// </summary>
public sealed class MockBindState {
    /// <summary>
    /// The built <c>bindValue</c>.
    /// </summary>
    public long BindValue;
    /// <summary>
    /// The bound number, for the phone number binding.
    /// </summary>
    public string BindMobile = "";
    /// <summary>
    /// The bound account name, for the account binding.
    /// </summary>
    public string BindAccountName = "";
}

/// <summary>
/// The endpoints that bind a phone number or an account name to the current account,
/// with their awards.
/// </summary>
/// <remarks>
/// The build keeps the state per backend and pays awards into the mail box or the wallet,
/// so the test reads them.
/// </remarks>
public static class MockBindEndpoints {

    #region public endpoints

    /// <summary>
    /// Sending the verification code when no phone number is bound yet.
    /// </summary>
    public const string SendCaptchaPath = "captcha/sendCaptcha.do";

    /// <summary>
    /// Sending the verification code of the current phone number, for unbinding and for changing it.
    /// </summary>
    public const string SendChangeBindCaptchaPath = "captcha/sendChangeBindCaptcha.do";

    /// <summary>
    /// Checking the code and recording the phone number as bound; the number is
    /// the <c>openId</c> field, base64-encrypted against the request's <c>randomKey</c>.
    /// </summary>
    public const string BindThirdAccountPath = "account/bindThirdAccount.do";

    /// <summary>
    /// Attaching an account name and a password to the current one.
    /// </summary>
    public const string BindAccountSelfPath = "account/bindAccountSelf.do";

    /// <summary>
    /// The code the build accepts in place of the one the number is sent.
    /// </summary>
    public const string TempCaptcha = "123456";

    /// <summary>
    /// The gold an award pays.
    /// </summary>
    public const long TempAwardGold = 2000;

    /// <summary>
    /// The <c>msKey</c> the phone number step is looked up under.
    /// </summary>
    public const int MsKeyBindPhone = 2;

    /// <summary>
    /// The sender code the binding awards are mailed under, so they can be told apart
    /// from any other mail.
    /// </summary>
    public const int BindAwardSenderCode = 1005;

    #endregion

    sealed class Store {
        public bool AwardsOn;
        /// <summary>
        /// Whether the build pays an award into the mail box rather than straight into the wallet.
        /// </summary>
        public bool AwardsByMail = true;
        /// <summary>
        /// Keyed by user id; an entry exists only after Overlay ran for that user, and the bind
        /// endpoints refuse users without one.
        /// </summary>
        public readonly Dictionary<long, MockBindState> States = new Dictionary<long, MockBindState>();
        /// <summary>
        /// The account and phone number pairs a code has been sent to, so a check with the right
        /// code still has to come after a send.
        /// </summary>
        public readonly HashSet<string> CaptchasSent = new HashSet<string>();
        /// <summary>
        /// Every code sent, with the kind of send and the number.
        /// </summary>
        public readonly List<string> SentLog = new List<string>();
    }

    /// <summary>
    /// The table holds a store only while its backend is alive, so state never carries over between
    /// backends and needs no explicit reset.
    /// </summary>
    static readonly ConditionalWeakTable<MockHttpBackend, Store> Stores = new ConditionalWeakTable<MockHttpBackend, Store>();

    #region registration

    static Store StoreOf(MockHttpBackend backend) {
        // Creates the store on first use, so the setters and readers work whether they are called
        // before or after Register.
        return Stores.GetValue(backend, _ => new Store());
    }

    /// <summary>
    /// Installs the four endpoints, paying awards into the given wallet when they are not mailed.
    /// </summary>
    public static void Register(MockHttpBackend backend, FakeWallet wallet) {
        if (backend == null) throw new ArgumentNullException("backend");
        if (wallet == null) throw new ArgumentNullException("wallet");
        var store = StoreOf(backend);
        // The lambdas capture the store once, so later SetAwardsOn or SetAwardsByMail calls still
        // reach these handlers because they change the same object.
        backend.RegisterEndpoint(SendCaptchaPath, r => SendCaptcha(store, r), true);
        backend.RegisterEndpoint(SendChangeBindCaptchaPath, r => SendChangeBindCaptcha(store, r), true);
        backend.RegisterEndpoint(BindThirdAccountPath, r => BindThird(backend, store, wallet, r), true);
        backend.RegisterEndpoint(BindAccountSelfPath, r => BindAccountSelf(backend, store, wallet, r), true);
    }

    /// <summary>
    /// Switches both awards on or off for one backend; they start off.
    /// </summary>
    public static void SetAwardsOn(MockHttpBackend backend, bool on) {
        if (backend == null) throw new ArgumentNullException("backend");
        StoreOf(backend).AwardsOn = on;
    }

    /// <summary>
    /// Sends an award into the mail box rather than straight into the wallet for one backend.
    /// On by default.
    /// </summary>
    public static void SetAwardsByMail(MockHttpBackend backend, bool byMail) {
        if (backend == null) throw new ArgumentNullException("backend");
        StoreOf(backend).AwardsByMail = byMail;
    }

    /// <summary>
    /// Every code sent on this backend.
    /// </summary>
    public static IReadOnlyList<string> SentLog(MockHttpBackend backend) {
        return StoreOf(backend).SentLog;
    }

    /// <summary>
    /// The state one account kept, or null when it never bound anything.
    /// </summary>
    public static MockBindState Find(MockHttpBackend backend, long userId) {
        MockBindState s;
        return StoreOf(backend).States.TryGetValue(userId, out s) ? s : null;
    }

    /// <remarks>
    /// A guest starts with nothing bound; anyone else starts with the account name from the
    /// sign-in, which is the account the server would find bound the first time it reads it.
    /// </remarks>
    static MockBindState StateOf(Store store, long userId, bool isGuest, string accountName) {
        MockBindState s;
        if (!store.States.TryGetValue(userId, out s)) {
            s = new MockBindState();
            if (!isGuest) {
                // Bit 4 is the account binding and bit 3 the phone binding, matching the loginType
                // values 4 and 3 used below.
                s.BindValue = BindInfo.BitOf(4);
                // A null name is stored as an empty string so the body always carries a string.
                s.BindAccountName = accountName ?? "";
            }
            store.States[userId] = s;
        }
        return s;
    }

    /// <summary>
    /// Writes one account's bindings into a login-shaped body, and the award config when
    /// awards are on.
    /// </summary>
    /// <remarks>
    /// The state is per account, so a guest who registers after signing in keeps what
    /// the guest had bound.
    /// </remarks>
    public static void Overlay(MockHttpBackend backend, long userId, bool isGuest, string accountName, JsonObject gameLogin) {
        if (backend == null || gameLogin == null) return;
        var store = StoreOf(backend);
        // Read before the state is made: the account store defers to a state once there is one.
        var filedMobile = backend.Accounts != null ? backend.Accounts.GetBoundMobile(userId) : null;
        var s = StateOf(store, userId, isGuest, accountName);
        // The bindings the account delete store kept win over the ones the sign-in captured.
        if (backend.AccountDelete != null && backend.AccountDelete.HasBind(userId)) {
            s.BindValue = backend.AccountDelete.BindValueOf(userId);
            s.BindMobile = backend.AccountDelete.BindMobileOf(userId);
        }
        // A number bound elsewhere is in the account store; overlaying the captured body would drop it.
        else if (backend.Accounts != null) {
            var mobile = filedMobile;
            // Bit 3 is set only when the number differs, so an unchanged number leaves BindValue
            // as it is.
            if (!string.IsNullOrEmpty(mobile) && mobile != s.BindMobile) {
                s.BindMobile = mobile;
                s.BindValue |= BindInfo.BitOf(3);
            }
        }
        object accountInfoValue;
        var accountInfo = gameLogin.TryGet("accountInfo", out accountInfoValue) ? accountInfoValue as JsonObject : null;
        // A body without accountInfo, or with a non-object one, gets a fresh object so the fields
        // below always land.
        if (accountInfo == null) {
            accountInfo = new JsonObject();
            gameLogin.Add("accountInfo", accountInfo);
        }
        // Add is assumed to overwrite, so repeated overlays on one body keep the latest values.
        accountInfo
            .Add("bindValue", s.BindValue)
            .Add("bindMobile", s.BindMobile ?? "")
            .Add("bindAccountName", s.BindAccountName ?? "");
        if (store.AwardsOn) {
            // One gold award for each of the two login types that may be bound.
            var map = new JsonObject();
            foreach (var loginType in new[] { 3, 4 })
                map.Add(loginType.ToString(CultureInfo.InvariantCulture), new JsonObject()
                    .Add("loginType", loginType)
                    .Add("awardIdList", new JsonArray { 0 })
                    .Add("awardNumList", new JsonArray { TempAwardGold }));
            accountInfo.Add("awardConfigMap", map);
        }
    }

    #endregion

    #region helpers

    static long UserIdOf(HttpRequest r) {
        long v;
        // A missing or unparsable userId becomes 0, so such requests all share the state and
        // captcha keys of user 0.
        return long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    static bool IsPhone(string s) {
        // Accepts 5 to 16 ASCII digits only; a leading '+' or any space fails.
        if (string.IsNullOrEmpty(s) || s.Length < 5 || s.Length > 16) return false;
        foreach (var ch in s)
            if (ch < '0' || ch > '9') return false;
        return true;
    }

    static string Key(long userId, string phone) {
        // The '|' separator keeps user and number apart, e.g. user 12 with phone "34567" gives
        // "12|34567".
        return userId.ToString(CultureInfo.InvariantCulture) + "|" + phone;
    }

    #endregion

    #region endpoints

    static object SendCaptcha(Store store, HttpRequest r) {
        var phone = r.Get("phoneNum");
        if (!IsPhone(phone))
            return new MockEndpointError(-9140, "[mock] the phone number is not valid");
        // The set is only added to, so one send lets the same user and number pass the captcha
        // check on any later bind.
        store.CaptchasSent.Add(Key(UserIdOf(r), phone));
        store.SentLog.Add("bind phone " + phone);
        return null;
    }

    static object SendChangeBindCaptcha(Store store, HttpRequest r) {
        var phone = r.Get("phoneNum");
        if (!IsPhone(phone))
            return new MockEndpointError(-9140, "[mock] the phone number is not valid");
        // Both kinds of send feed the same set, so a change-bind code also satisfies a first bind.
        store.CaptchasSent.Add(Key(UserIdOf(r), phone));
        store.SentLog.Add("change phone " + phone);
        return null;
    }

    static object BindThird(MockHttpBackend backend, Store store, FakeWallet wallet, HttpRequest r) {
        var userId = UserIdOf(r);
        int loginType;
        if (!int.TryParse(r.Get("loginType"), NumberStyles.Integer, CultureInfo.InvariantCulture, out loginType) ||
            loginType != 3) {
            return new MockEndpointError(-9143, "[mock] only the phone number can be bound in this build");
        }
        // Unlike the password endpoints this call is not wrapped, so an ArgumentException from
        // TryDecrypt escapes the handler.
        var phone = PasswordCodec.TryDecrypt(r.Get("openId"), r.Get("randomKey"));
        if (!IsPhone(phone))
            return new MockEndpointError(-9140, "[mock] the phone number is not valid");
        MockBindState s;
        // Requires Overlay to have created the state first; the check comes before the captcha so
        // an unknown user never consumes anything.
        if (!store.States.TryGetValue(userId, out s))
            return new MockEndpointError(-9144, "[mock] gameLogin.do was not called");
        if ((s.BindValue & BindInfo.BitOf(3)) != 0)
            return new MockEndpointError(-9143, "[mock] the phone number is bound already");
        // Both the fixed code and an earlier send for this exact user and number are needed.
        if (r.Get("captcha") != TempCaptcha || !store.CaptchasSent.Contains(Key(userId, phone)))
            return new MockEndpointError(-9141, "[mock] wrong captcha");
        s.BindValue |= BindInfo.BitOf(3);
        s.BindMobile = phone;
        // Writing to the account store lets a later Overlay see the number through its else
        // branch.
        if (backend.Accounts != null) backend.Accounts.SetBoundMobile(userId, phone);
        Pay(backend, store, wallet, "phone bind award");
        return new JsonObject().Add("bindMobile", phone);
    }

    static object BindAccountSelf(MockHttpBackend backend, Store store, FakeWallet wallet, HttpRequest r) {
        var userId = UserIdOf(r);
        var accountName = r.Get("accountName");
        var password = PasswordCodec.TryDecrypt(r.Get("accountPassword"), r.Get("randomKey"));
        if (string.IsNullOrEmpty(accountName) || string.IsNullOrEmpty(password))
            return new MockEndpointError(-9144, "[mock] the account name or the password is missing");
        MockBindState s;
        if (!store.States.TryGetValue(userId, out s))
            return new MockEndpointError(-9144, "[mock] gameLogin.do was not called");
        if ((s.BindValue & BindInfo.BitOf(4)) != 0)
            return new MockEndpointError(-9143, "[mock] the account is bound already");
        // The bind bit and name are set only after the backend accepts the name, so a refused name
        // leaves the state as it was.
        var failure = backend.TryBindAccount(userId, accountName, password);
        if (failure != null)
            return new MockEndpointError(-9002, failure);
        s.BindValue |= BindInfo.BitOf(4);
        s.BindAccountName = accountName;
        Pay(backend, store, wallet, "account bind award");
        return null;
    }

    static void Pay(MockHttpBackend backend, Store store, FakeWallet wallet, string reason) {
        // With awards off a bind succeeds and pays nothing.
        if (!store.AwardsOn) return;
        if (store.AwardsByMail) {
            // The gold is mailed under the binding award sender code.
            backend.AddMockMail(2, "0", TempAwardGold.ToString(CultureInfo.InvariantCulture), "[mock] " + reason,
                                BindAwardSenderCode, false);
            return;
        }
        // Credited directly to the wallet given at Register, not looked up per user.
        wallet.Credit(WalletCurrency.Gold, TempAwardGold, reason);
    }

    #endregion
}
}
