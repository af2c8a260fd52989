using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Backend
{
    // The offline server: a table of path handlers answered in the server's {"ret","msg","data"}
    // envelope, and the state they share (accounts and sessions, one wallet, mail, play VIP exp and
    // the redeem quota). It answers login/login.do, login/gameLogin.do and user/getHallData.do
    // itself; every mock endpoint set registers onto it when it is built.
    //
    // Each account has its own balances (gold, diamonds, safe, phone cards) and play-VIP experience
    // and level awards: the one wallet, the redeem quota, PlayVipExp and the awarded levels the
    // endpoint sets hold carry those of the account a request is
    // signed in as while it is served (and until another account's request comes); AsUser lends
    // them to any other account.
    //
    // A request that names a userId (login/login.do aside) must carry that user's userToken, the
    // pair CloneApp.Send adds with auth; otherwise it is answered -1003 before its handler runs.
    // Send holds one lock, so a front serving several connections may call it from any thread.
    public sealed class MockHttpBackend : IHttpBackend
    {
        public const string LoginPath     = "login/login.do";
        public const string GameLoginPath = "login/gameLogin.do";
        public const string HallDataPath  = "user/getHallData.do";

        // The first user id handed out; later accounts count up from it.
        public const long TempFirstUserId = 100000001L;

        private readonly object _gate = new object();
        private readonly Dictionary<string, Func<HttpRequest, object>> _endpoints =
            new Dictionary<string, Func<HttpRequest, object>>(StringComparer.Ordinal);
        private readonly Dictionary<long, Account> _accounts = new Dictionary<long, Account>();
        private readonly Dictionary<string, long> _accountNames = new Dictionary<string, long>(StringComparer.Ordinal);
        private readonly List<MockMail> _mails = new List<MockMail>();
        private readonly Func<long> _unixSeconds;
        private readonly bool _referenceAccount;
        private readonly MockBankPasswordEndpoints _bankPassword;
        private readonly MockActivityWindowEndpoints _activityWindows;
        private readonly WalletSnapshot _startBalances;
        private readonly long _startPhoneCards;
        private readonly long _startPlayVipExp;
        private long _nextUserId = TempFirstUserId;
        private long _tokenCounter;
        private Account _holder;   // whose balances the wallet and the redeem quota carry; null before any

        /// <summary>
        /// With referenceAccount the wallet and the play VIP exp start at MockReferenceAccount's
        /// values instead of MockStartBalance's.
        /// </summary>
        public MockHttpBackend(bool referenceAccount = false, Func<long> unixSeconds = null)
        {
            _referenceAccount = referenceAccount;
            _unixSeconds = unixSeconds ?? (() => DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            Wallet = referenceAccount
                ? new FakeWallet(MockReferenceAccount.Gold, MockReferenceAccount.Diamond, 0, MockStartBalance.LiveGoldScale)
                : new FakeWallet(MockStartBalance.TempStartGold, MockStartBalance.StartDiamond, 0, MockStartBalance.LiveGoldScale);
            PlayVipExp = referenceAccount ? MockReferenceAccount.PlayVipExp : 0;
            Redeem = new MockRedeem { PhoneCardNum = MockServerFlags.LivePhoneCards };
            _startBalances = Wallet.Snapshot();
            _startPhoneCards = Redeem.PhoneCardNum;
            _startPlayVipExp = PlayVipExp;

            RegisterEndpoint(LoginPath, Login, true);
            RegisterEndpoint(GameLoginPath, GameLogin, true);
            RegisterEndpoint(HallDataPath, HallData, true);

            // The bind set goes before the account set, whose captcha sends keep a path already
            // served.
            MockBindEndpoints.Register(this, Wallet);
            MockAccountEndpoints.Register(this);
            AccountDelete = MockAccountDeleteEndpoints.Register(this);
            _bankPassword = MockBankPasswordEndpoints.Register(this);
            MockBagEndpoints.Register(this);
            MockShopSkinEndpoints.Register(this);
            _activityWindows = MockActivityWindowEndpoints.Register(this, Wallet, _unixSeconds);
            MockSlotRankEndpoint.Register(this);
        }

        public FakeWallet Wallet { get; }

        // Play exp grows with play; a game server or a test sets it.
        public long PlayVipExp { get; set; }

        public MockRedeem Redeem { get; }

        public MockAccountEndpoints Accounts { get { return MockAccountEndpoints.Find(this); } }

        public MockAccountDeleteEndpoints AccountDelete { get; }

        // The chat server gameLogin.do names in serverBaseInfoMap.chat.
        public string ChatServerHost { get; set; } = "127.0.0.1";
        public int ChatServerPort { get; set; }

        public IReadOnlyList<MockMail> Mails
        {
            get { lock (_gate) { return _mails.ToArray(); } }
        }

        /// <summary>
        /// With overwrite false a path already served keeps its handler.
        /// </summary>
        public void RegisterEndpoint(string path, Func<HttpRequest, object> handler, bool overwrite = true)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (handler == null) throw new ArgumentNullException("handler");
            lock (_gate)
            {
                if (!overwrite && _endpoints.ContainsKey(path)) return;
                _endpoints[path] = handler;
            }
        }

        public bool HasEndpoint(string path)
        {
            lock (_gate) { return path != null && _endpoints.ContainsKey(path); }
        }

        public HttpResponse Send(HttpRequest request)
        {
            if (request == null) throw new ArgumentNullException("request");
            lock (_gate)
            {
                Func<HttpRequest, object> handler;
                if (!_endpoints.TryGetValue(request.Path, out handler))
                    return Envelope(ServerReturnCode.MockEndpointNotImplemented, "[mock] " + request.Path + " is not implemented", null);
                if (request.Path != LoginPath && request.Get("userId") != null && SessionOf(request) == null)
                    return Envelope(ServerReturnCode.UserTokenError, "[mock] the userToken does not belong to the userId", null);
                Hold(SessionOf(request));

                object result = handler(request);
                var refusal = result as MockEndpointError;
                return refusal != null
                    ? Envelope(refusal.Ret, refusal.Msg, null)
                    : Envelope(ServerReturnCode.Success, null, result);
            }
        }

        private static HttpResponse Envelope(int ret, string msg, object data)
        {
            var body = new JsonObject().Add("ret", ret);
            if (msg != null) body.Add("msg", msg);
            if (data != null) body.Add("data", data);
            return HttpResponse.Ok(Json.Serialize(body));
        }

        #region accounts

        /// <summary>A named account; an existing name throws.</summary>
        public long AddAccount(string name, string pwd)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("an account needs a name", "name");
            lock (_gate)
            {
                if (_accountNames.ContainsKey(name)) throw new InvalidOperationException("the account " + name + " exists");
                Account a = NewAccount(pwd, false);
                a.Name = name;
                _accountNames[name] = a.UserId;
                return a.UserId;
            }
        }

        public bool TryGetAccountId(string accountName, out long userId)
        {
            lock (_gate)
            {
                userId = 0;
                return accountName != null && _accountNames.TryGetValue(accountName, out userId);
            }
        }

        public bool AccountPasswordIs(long userId, string pwd)
        {
            lock (_gate)
            {
                Account a;
                return _accounts.TryGetValue(userId, out a) && a.Password == pwd;
            }
        }

        public void SetAccountPassword(long userId, string pwd)
        {
            lock (_gate)
            {
                Account a;
                if (!_accounts.TryGetValue(userId, out a)) throw new InvalidOperationException("no user " + userId);
                a.Password = pwd;
            }
        }

        /// <summary>Gives the user an account name and password; the failure text, or null.</summary>
        public string TryBindAccount(long userId, string name, string pwd)
        {
            lock (_gate)
            {
                Account a;
                if (!_accounts.TryGetValue(userId, out a)) return "[mock] no such user";
                if (a.Name != null) return "[mock] the user already has an account name";
                if (_accountNames.ContainsKey(name)) return "[mock] the account name is taken";
                a.Name = name;
                a.Password = pwd;
                a.Guest = false;
                _accountNames[name] = userId;
                return null;
            }
        }

        private Account NewAccount(string pwd, bool guest)
        {
            var a = new Account { UserId = _nextUserId++, Password = pwd ?? "", Guest = guest, Balances = _startBalances, PhoneCards = _startPhoneCards, PlayVipExp = _startPlayVipExp };
            _accounts[a.UserId] = a;
            return a;
        }

        private Account SessionOf(HttpRequest r)
        {
            long userId;
            Account a;
            if (!long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out userId)
                || !_accounts.TryGetValue(userId, out a) || a.Token == null || a.Token != r.Get("userToken"))
                return null;
            return a;
        }

        #endregion

        #region mail

        /// <summary>
        /// A mail for userId; with 0, for the account signed in now (for every account when none is).
        /// </summary>
        public void AddMockMail(int msgType, string awardIds, string awardNums, string content, int sendUserId, bool read, long userId = 0)
        {
            lock (_gate)
            {
                _mails.Add(new MockMail
                {
                    Id = _mails.Count + 1,
                    UserId = userId != 0 ? userId : _holder != null ? _holder.UserId : 0,
                    MsgType = msgType,
                    AwardIds = awardIds ?? "",
                    AwardNums = awardNums ?? "",
                    Content = content ?? "",
                    SendUserId = sendUserId,
                    Read = read,
                });
            }
        }

        #endregion

        #region login

        // loginType 0 registers a guest (createNewAccount 1) or signs a guest in by userId; loginType
        // 4 registers (createNewAccount 1) or signs in an account by accountName. userPassword is
        // PasswordCodec-encrypted under the request's randomKey. The answer carries userId and
        // userToken, and for a new guest its password, which the client keeps for the next login.
        private object Login(HttpRequest r)
        {
            int loginType;
            int.TryParse(r.Get("loginType"), NumberStyles.Integer, CultureInfo.InvariantCulture, out loginType);
            bool create = r.Get("createNewAccount") == "1";
            Account a;
            if (loginType == LoginType.Other && create)
            {
                a = NewAccount(Guid.NewGuid().ToString("N").Substring(0, 12), true);
            }
            else if (loginType == LoginType.Other)
            {
                long userId;
                if (!long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out userId)
                    || !_accounts.TryGetValue(userId, out a))
                    return new MockEndpointError(ServerReturnCode.MockAccountNotFound, "[mock] no such user");
                if (Decrypt(r) != a.Password)
                    return new MockEndpointError(ServerReturnCode.MockWrongPassword, "[mock] the password is wrong");
            }
            else if (loginType == LoginType.Account)
            {
                string name = r.Get("accountName");
                long userId;
                string pwd = Decrypt(r);
                if (create)
                {
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd))
                        return new MockEndpointError(ServerReturnCode.MockWrongPassword, "[mock] an account needs a name and a password");
                    if (_accountNames.ContainsKey(name))
                        return new MockEndpointError(ServerReturnCode.MockAccountExists, "[mock] the account exists");
                    userId = AddAccount(name, pwd);
                }
                else if (!TryGetAccountId(name, out userId))
                    return new MockEndpointError(ServerReturnCode.MockAccountNotFound, "[mock] no such account");
                a = _accounts[userId];
                if (pwd != a.Password)
                    return new MockEndpointError(ServerReturnCode.MockWrongPassword, "[mock] the password is wrong");
            }
            else
            {
                return new MockEndpointError(ServerReturnCode.MockEndpointNotImplemented, "[mock] login type " + loginType + " is not served");
            }

            _tokenCounter++;
            // Sixteen characters: the chat server's auth (Chat_CS_VerifyAuth_Cmd.auth_token) carries no more.
            a.Token = "M" + a.UserId.ToString(CultureInfo.InvariantCulture) + "-"
                    + _tokenCounter.ToString("D5", CultureInfo.InvariantCulture);
            var data = new JsonObject()
                .Add("userId", a.UserId)
                .Add("userToken", a.Token)
                .Add("loginType", loginType);
            if (a.Guest && create) data.Add("userPassword", a.Password);
            return data;
        }

        private static string Decrypt(HttpRequest r)
        {
            try
            {
                return PasswordCodec.TryDecrypt(r.Get("userPassword"), r.Get("randomKey"));
            }
            catch (ArgumentException)
            {
                // A randomKey that is not ten digits cannot key the codec.
                return null;
            }
        }

        private object GameLogin(HttpRequest r)
        {
            Account a = SessionOf(r);
            if (a == null) return new MockEndpointError(ServerReturnCode.UserTokenError, "[mock] log in first");
            bool dayFirstLogin = !a.GameLoggedIn;
            a.GameLoggedIn = true;
            int room = GameCatalog.Olympus.RoomType;

            var data = new JsonObject()
                .Add("timestamp", _unixSeconds())
                .Add("dayFirstLogin", dayFirstLogin)
                .Add("needReconnect", false)
                .Add("recoverJQ", MockGuidePopFlags.LiveVipRecoverJQ)
                .Add("extraData", new JsonObject().Add("timeZone", 0).Add("lastExchangePhone", ""))
                .Add("backControlParams", new JsonObject()
                    .Add("gold_scale", MockStartBalance.LiveGoldScale)
                    .Add("open_diamond", true)
                    .Add("open_new_game_JQ_rank", MockServerFlags.LiveOpenNewGameJQRank)
                    .Add("open_gold_give_level", MockServerFlags.LiveOpenGoldGiveLevel))
                .Add("gameControlParams", new JsonObject()
                    .Add("openSupremeGift", _activityWindows.OpenSupremeGift)
                    .Add("openUploadPartnerLocation", _activityWindows.OpenUploadPartnerLocation)
                    .Add("privateCustomerServiceInfo", _activityWindows.PrivateCustomerServiceInfo)
                    .Add("depositInfo", _bankPassword.DepositInfo())
                    .Add("showOfficialLoginAward", MockGuidePopFlags.LiveShowOfficialLoginAward)
                    .Add("openLowBattery", MockServerFlags.LiveOpenLowBattery)
                    .Add("openContactsAward", MockServerFlags.LiveOpenContactsAward)
                    .Add("canDeleteJQGiveRecord", MockServerFlags.LiveCanDeleteJQGiveRecord))
                .Add("inviteInfo", new JsonObject().Add("canBind", MockServerFlags.LiveInviteCanBind))
                .Add("roomInfoConfigs", new JsonArray { new JsonObject().Add("gameMode", GameCatalog.Olympus.GameMode).Add("roomType", room) })
                .Add("roomLimitConfigs", new JsonArray { new JsonObject().Add("roomType", room).Add("minLimitLevel", 0) })
                // The hall grid travels as JSON text inside the JSON.
                .Add("configs", new JsonObject().Add("hallGameGrid",
                    Json.Serialize(new JsonObject().Add("lobby", new JsonArray { GameCatalog.Olympus.GameMode }))))
                .Add("serverBaseInfoMap", new JsonObject().Add("chat", new JsonObject()
                    .Add("ip", ChatServerHost)
                    .Add("port", ChatServerPort)));
            MockBindEndpoints.Overlay(this, a.UserId, a.Guest, a.Name, data);
            return data;
        }

        private object HallData(HttpRequest r)
        {
            Account a = SessionOf(r);
            if (a == null) return new MockEndpointError(ServerReturnCode.UserTokenError, "[mock] log in first");

            var userData = new JsonObject()
                .Add("userId", a.UserId)
                .Add("userName", a.Name ?? "guest_" + a.UserId.ToString(CultureInfo.InvariantCulture))
                .Add("userLevel", 1)
                .Add("sexType", 1)
                .Add("vipLevel", 0)
                .Add("iconUrl", "0")
                .Add("JQ", Wallet.Gold)
                .Add("diamond", Wallet.Diamond)
                .Add("safeJQ", Wallet.SafeGold)
                .Add("playVip", new JsonObject()
                    .Add("exp", PlayVipExp)
                    .Add("level", MockPlayVipTable.LevelOf(PlayVipExp))
                    .Add("yesterdayPlay", _referenceAccount ? MockReferenceAccount.PlayVipYesterdayPlay : 0L))
                .Add("mainPropMap", new JsonObject().Add("7000", Redeem.PhoneCardNum));
            MockBagEndpoints.OverlayUsing(this, userData);

            return new JsonObject()
                .Add("userData", userData)
                .Add("controlData", new JsonObject().Add("openExchangePhone", MockServerFlags.LiveOpenExchangePhone))
                .Add("liveData", new JsonObject()
                    .Add("showLive", MockServerFlags.LiveShowLive)
                    .Add("openLiveSubmit", MockServerFlags.LiveOpenLiveSubmit))
                .Add("activityData", MockActivities.Build(true, _unixSeconds()))
                // One social page in the mail's welfare tabs (window type 2).
                .Add("welfareTabData", new JsonObject()
                    .Add("tabInfoList", new JsonArray { new JsonObject().Add("windowType", 2).Add("subWindowId", 1) })
                    .Add("activityInfoList", new JsonArray { new JsonObject()
                        .Add("id", 1)
                        .Add("imgUrl", MockSocialPage.TempImgUrl)
                        .Add("linkUrl", MockSocialPage.TempLinkUrl) }));
        }

        #endregion

        private sealed class Account
        {
            public long UserId;
            public string Name;       // null for a guest that never bound a name
            public string Password;
            public bool Guest;
            public string Token;      // the last login's; null before any
            public bool GameLoggedIn;
            public WalletSnapshot Balances;   // kept here while the wallet carries another account's
            public long PhoneCards;
            public long PlayVipExp;
            public HashSet<int> VipLevelsAwarded = new HashSet<int>();
        }

        #region clock

        /// <summary>The server clock's Unix seconds, as login/gameLogin.do stamps them.</summary>
        public long UnixSeconds
        {
            get { return _unixSeconds(); }
        }

        #endregion

        #region for handlers in front of this backend

        /// <summary>The handler serving a path, or null; a stand-in wraps it to add to its answer.</summary>
        public Func<HttpRequest, object> EndpointOf(string path)
        {
            lock (_gate)
            {
                Func<HttpRequest, object> handler;
                return path != null && _endpoints.TryGetValue(path, out handler) ? handler : null;
            }
        }

        /// <summary>The user a request is signed in as (its userId with that user's userToken), or null.</summary>
        public long? UserOf(HttpRequest r)
        {
            lock (_gate)
            {
                Account a = SessionOf(r);
                return a != null ? a.UserId : (long?)null;
            }
        }

        public bool HasUser(long userId)
        {
            lock (_gate) { return _accounts.ContainsKey(userId); }
        }

        /// <summary>The name the hall data gives a user: the account name, or guest_ and the id.</summary>
        public string UserNameOf(long userId)
        {
            lock (_gate)
            {
                Account a;
                if (!_accounts.TryGetValue(userId, out a)) return null;
                return a.Name ?? "guest_" + a.UserId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>The bank password the bank-password set keeps, which a withdrawal is checked against.</summary>
        public MockBankPasswordEndpoints BankPassword { get { return _bankPassword; } }

        /// <summary>Moves raw gold from the wallet into the safe, or back.</summary>
        public WalletResult MoveGold(bool toSafe, long raw, string reason)
        {
            return toSafe
                ? Wallet.Transfer(WalletCurrency.Gold, WalletCurrency.SafeGold, raw, reason)
                : Wallet.Transfer(WalletCurrency.SafeGold, WalletCurrency.Gold, raw, reason);
        }

        /// <summary>Credits an award (gold or diamond) to the wallet.</summary>
        public WalletResult Credit(WalletCurrency currency, long amount, string reason)
        {
            return Wallet.Credit(currency, amount, reason);
        }

        /// <summary>Debits diamonds for a paid profile change.</summary>
        public WalletResult DebitDiamond(long amount, string reason)
        {
            return Wallet.TryDebit(WalletCurrency.Diamond, amount, reason);
        }

        #endregion

        #region balances

        /// <summary>The wallet, the redeem quota and the play-VIP state take up the account's, giving the last holder's back to it.</summary>
        private void Hold(Account a)
        {
            if (a == null || a == _holder) return;
            if (_holder != null)
            {
                _holder.Balances = Wallet.Snapshot();
                _holder.PhoneCards = Redeem.PhoneCardNum;
                _holder.PlayVipExp = PlayVipExp;
                _holder.VipLevelsAwarded = new HashSet<int>(_activityWindows.VipLevelsAwarded);
            }
            Wallet.Restore(a.Balances);
            Redeem.PhoneCardNum = a.PhoneCards;
            PlayVipExp = a.PlayVipExp;
            _activityWindows.VipLevelsAwarded.Clear();
            _activityWindows.VipLevelsAwarded.UnionWith(a.VipLevelsAwarded);
            _holder = a;
        }

        /// <summary>
        /// Until the scope is disposed (on the same thread), the wallet and the redeem quota carry
        /// that user's balances and no request is served; then they go back to the account they
        /// carried before. For a user there is not, they stay as they are.
        /// </summary>
        public IDisposable AsUser(long userId)
        {
            Monitor.Enter(_gate);
            var scope = new UserScope(this, _holder);
            Account a;
            if (_accounts.TryGetValue(userId, out a)) Hold(a);
            return scope;
        }

        /// <summary>The user's balances (gold, diamonds, safe), or null for a user there is not.</summary>
        public WalletSnapshot BalancesOf(long userId)
        {
            using (AsUser(userId))
            {
                return HasUser(userId) ? Wallet.Snapshot() : null;
            }
        }

        /// <summary>The user's play-VIP experience.</summary>
        public long PlayVipExpOf(long userId)
        {
            using (AsUser(userId))
            {
                return PlayVipExp;
            }
        }

        private sealed class UserScope : IDisposable
        {
            private readonly MockHttpBackend _owner;
            private readonly Account _before;

            public UserScope(MockHttpBackend owner, Account before)
            {
                _owner = owner;
                _before = before;
            }

            public void Dispose()
            {
                _owner.Hold(_before);
                Monitor.Exit(_owner._gate);
            }
        }

        #endregion

        #region sessions

        /// <summary>Whether the token is the one the user's last login handed out (the chat and game servers' auth check).</summary>
        public bool TokenIs(long userId, string token)
        {
            lock (_gate)
            {
                Account a;
                return _accounts.TryGetValue(userId, out a) && a.Token != null && a.Token == token;
            }
        }

        #endregion

        #region users

        /// <summary>Every user id, oldest first.</summary>
        public IReadOnlyList<long> UserIds()
        {
            lock (_gate)
            {
                var ids = new List<long>(_accounts.Keys);
                ids.Sort();
                return ids;
            }
        }

        /// <summary>The activity windows' set: supreme-gift top-up, the play VIP levels already paid.</summary>
        public MockActivityWindowEndpoints ActivityWindows { get { return _activityWindows; } }

        #endregion
    }

    /// <summary>The phone-card quota the redeem window reads and writes.</summary>
    public sealed class MockRedeem
    {
        public long PhoneCardNum { get; set; }
    }

    /// <summary>One mail the backend holds; awards are comma lists, as the server sends them.</summary>
    public sealed class MockMail
    {
        public int Id { get; set; }
        /// <summary>The account the mail is for; 0 for every account.</summary>
        public long UserId { get; set; }
        public int MsgType { get; set; }
        public string AwardIds { get; set; }
        public string AwardNums { get; set; }
        public string Content { get; set; }
        public int SendUserId { get; set; }
        public bool Read { get; set; }
    }
}
