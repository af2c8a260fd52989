using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;

namespace Clone.Core.App.Backend
{
    // Account deletion: account/validateLogout.do, account/validateLogoutProfile.do and account/confirmLogout.do.
    //
    // The flow is three steps and each one is signed:
    //
    //     validateLogout          {userId}                                                  → {sign}
    //     validateLogoutProfile   {userId, sign, accountName?, accountPassword?,
    //                              randomKey?, bindMobile?, newCaptcha?}                    → {sign}
    //     confirmLogout           {userId, sign}                                            → {}
    //
    // Each step only accepts the sign the step before it issued for the same account.
    public sealed class MockAccountDeleteEndpoints
    {
        public const string StartPath = "account/validateLogout.do";
        public const string CheckPath = "account/validateLogoutProfile.do";
        public const string FinalPath = "account/confirmLogout.do";

        // The prefix of every issued sign, and the one captcha the default check accepts.
        public const string TempSignPrefix = "MOCKSIGN";
        public const string TempCaptchaCode = "123456";

        private readonly MockHttpBackend         _backend;
        private          long                    _signCounter;
        /// <summary>
        /// A check sign and a delete sign are held per user, and only one of each; a later issue
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<long, string> _checkSign  = new Dictionary<long, string>();
        private readonly Dictionary<long, string> _deleteSign = new Dictionary<long, string>();

        // The bind value and the bound mobile the server has on file, per user.
        //
        // HasBind tells a stated value from one never stated: without a row here, the shared bind state
        // is read instead.
        private readonly Dictionary<long, long>   _bindValue  = new Dictionary<long, long>();
        private readonly Dictionary<long, string> _bindMobile = new Dictionary<long, string>();

        // How many times each account has got through the third step.
        private readonly Dictionary<long, int> _deleteRequested = new Dictionary<long, int>();

        /// <summary>
        /// Called with the mobile and the captcha sent; a test may swap it to accept other codes.
        /// The default ignores the mobile.
        /// </summary>
        public Func<string, string, bool> CaptchaCheck { get; set; } =
            (phone, code) => code == TempCaptchaCode;

        private MockAccountDeleteEndpoints(MockHttpBackend backend)
        {
            _backend = backend;
        }

        public static MockAccountDeleteEndpoints Register(MockHttpBackend backend)
        {
            // Registration installs three handlers bound to this one store; registering again
            // gives a separate store whose signs the first one does not accept.
            if (backend == null) throw new ArgumentNullException("backend");

            var store = new MockAccountDeleteEndpoints(backend);
            backend.RegisterEndpoint(StartPath, r => store.StartDelete(r),  true);
            backend.RegisterEndpoint(CheckPath, r => store.CheckProfile(r), true);
            backend.RegisterEndpoint(FinalPath, r => store.ConfirmLogout(r), true);
            return store;
        }

        public void   SetBind(long userId, long bindValue, string bindMobile)
        {
            _bindValue[userId]  = bindValue;
            // A null mobile is kept as empty, so BindMobileOf never returns null for a stated
            // bind.
            _bindMobile[userId] = bindMobile ?? "";
        }
        public bool   HasBind(long userId)        { return _bindValue.ContainsKey(userId); }
        public long   BindValueOf(long userId)    { long v; return _bindValue.TryGetValue(userId, out v) ? v : 0; }
        public string BindMobileOf(long userId)   { string m; return _bindMobile.TryGetValue(userId, out m) ? m : ""; }

        // A bind set here wins; otherwise the shared bind state is read.
        public long   EffectiveBindValue(long userId)
        {
            if (HasBind(userId)) return BindValueOf(userId);

            MockBindState state = MockBindEndpoints.Find(_backend, userId);
            return state == null ? 0 : state.BindValue;
        }

        public string EffectiveBindMobile(long userId)
        {
            if (HasBind(userId)) return BindMobileOf(userId);

            MockBindState state = MockBindEndpoints.Find(_backend, userId);
            // A shared state with a null mobile reads as empty, the same as no state at all.
            return state == null ? "" : (state.BindMobile ?? "");
        }

        // Whether, and how often, the third step succeeded for the account.
        public bool IsDeleteRequested(long userId)        { return DeleteRequestCount(userId) > 0; }
        public int  DeleteRequestCount(long userId)
        {
            int n;
            return _deleteRequested.TryGetValue(userId, out n) ? n : 0;
        }

        // Signs are numbered per store and name the step and the account.
        private string NewSign(string kind, long userId)
        {
            // The counter is shared by both sign kinds, so numbers keep rising across steps; for
            // example, user 7's first sign is MOCKSIGN-CHECK-7-0001 and its delete sign
            // MOCKSIGN-DELETE-7-0002.
            _signCounter++;
            return TempSignPrefix + "-" + kind + "-"
                 + userId.ToString(CultureInfo.InvariantCulture) + "-"
                 + _signCounter.ToString("D4", CultureInfo.InvariantCulture);
        }

        private static long UserOf(HttpRequest r)
        {
            long v;
            // A missing or unparsable userId reads as 0, so such requests all act on one account 0
            // instead of failing.
            return long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        // Step 1: issue the sign the profile check must carry.
        private object StartDelete(HttpRequest r)
        {
            long userId = UserOf(r);
            string sign = NewSign("CHECK", userId);
            _checkSign[userId] = sign;
            // Starting over drops any delete sign not yet spent, so only the newest run through
            // the flow can finish.
            _deleteSign.Remove(userId);
            return new JsonObject().Add("sign", sign);
        }

        // Step 2: an account-bound user must give the right name and password, a mobile-bound user the
        // bound mobile and a valid captcha. Success trades the check sign for a delete sign.
        private object CheckProfile(HttpRequest r)
        {
            long userId = UserOf(r);
            string sign = r.Get("sign");
            string expected;
            if (string.IsNullOrEmpty(sign) || !_checkSign.TryGetValue(userId, out expected) || expected != sign)
                return new MockEndpointError(-1012, "[mock] sign error");

            long bind = EffectiveBindValue(userId);
            // Bit 4 marks an account bind and bit 3 a mobile bind; both may be set, and then both
            // checks must pass. With neither set, any valid sign passes straight through.
            bool accountBound = (bind & BindInfo.BitOf(4)) != 0;
            bool mobileBound  = (bind & BindInfo.BitOf(3)) != 0;

            if (accountBound)
            {
                string name = r.Get("accountName");
                string password = PasswordCodec.TryDecrypt(r.Get("accountPassword"), r.Get("randomKey"));
                long owner;
                if (string.IsNullOrEmpty(name) || password == null
                    || !_backend.TryGetAccountId(name, out owner) || owner != userId
                    || !_backend.AccountPasswordIs(userId, password))
                    return new MockEndpointError(-9141, "[mock] account name or password is wrong");
            }

            if (mobileBound)
            {
                string mobile = r.Get("bindMobile");
                if (string.IsNullOrEmpty(mobile) || mobile != EffectiveBindMobile(userId)
                    || !CaptchaCheck(mobile, r.Get("newCaptcha") ?? ""))
                    return new MockEndpointError(-9142, "[mock] phone number or captcha is wrong");
            }

            // The check sign is spent only on success, so a failed check can be retried with the
            // same sign.
            _checkSign.Remove(userId);
            string deleteSign = NewSign("DELETE", userId);
            _deleteSign[userId] = deleteSign;
            return new JsonObject().Add("sign", deleteSign);
        }

        // Step 3: the delete sign is spent and the request counted.
        private object ConfirmLogout(HttpRequest r)
        {
            long userId = UserOf(r);
            string sign = r.Get("sign");
            string expected;
            if (string.IsNullOrEmpty(sign) || !_deleteSign.TryGetValue(userId, out expected) || expected != sign)
                return new MockEndpointError(-1012, "[mock] sign error");

            _deleteSign.Remove(userId);
            // Each completed run adds one; nothing here stops the same account going through the
            // flow again.
            _deleteRequested[userId] = DeleteRequestCount(userId) + 1;
            // A null reply stands for the empty {} result of the third step.
            return null;
        }
    }
}
