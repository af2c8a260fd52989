using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;

namespace Clone.Core.App.Backend
{
    // Change-password, forget/reset-password and the change-binding endpoints, plus the captcha send
    // paths these flows use.
    public sealed class MockAccountEndpoints
    {
        public const string ChangePasswordPath        = "account/changePassword.do";
        public const string ForgetPasswordPath        = "account/forgetPassword.do";
        public const string ResetPasswordPath         = "account/resetPassword.do";
        public const string ValidateMobilePath        = "account/validateMobile.do";
        public const string ChangeBindMobilePath      = "account/changeBindMobile.do";

        // Captcha send paths, answered with an empty reply unless something else already serves them.
        public const string SendChangePasswordCaptchaPath = "captcha/sendChangePasswordCaptcha.do";
        public const string SendForgetPasswordCaptchaPath = "captcha/sendForgetPasswordCaptcha.do";
        public const string SendChangeBindCaptchaPath     = "captcha/sendChangeBindCaptcha.do";
        public const string SendCaptchaPath               = "captcha/sendCaptcha.do";

        // The one captcha these flows accept.
        public const string TempCaptcha = "123456";

        /// <summary>
        /// Keyed weakly by backend, so a store lives as long as its backend does and Find can reach
        /// it from other mocks.
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<MockHttpBackend, MockAccountEndpoints>
            Stores = new System.Runtime.CompilerServices.ConditionalWeakTable<MockHttpBackend, MockAccountEndpoints>();

        private readonly MockHttpBackend _backend;
        /// <summary>
        /// One counter numbers both reset tokens and signs, so their numbers never repeat within a
        /// store.
        /// </summary>
        private long _counter;

        // reset token → the account it may reset. Removed on first use.
        private readonly Dictionary<string, string> _resetTokens = new Dictionary<string, string>();

        // validateMobile issues one of these; changeBindMobile only acts on a live one and only once.
        private readonly Dictionary<string, Sign> _signs = new Dictionary<string, Sign>();

        // The bound mobile per user, read when there is no shared bind state.
        private readonly Dictionary<long, string> _boundMobile = new Dictionary<long, string>();

        // The mobile the server has on file for this user, or null when there is none. The shared bind
        // state wins when there is one, and an empty mobile there reads as none.
        public string GetBoundMobile(long userId)
        {
            MockBindState state = MockBindEndpoints.Find(_backend, userId);
            // An empty mobile in the shared state reads as none, even when this store holds one
            // for the user.
            if (state != null) return string.IsNullOrEmpty(state.BindMobile) ? null : state.BindMobile;

            string mobile;
            return _boundMobile.TryGetValue(userId, out mobile) ? mobile : null;
        }

        public void SetBoundMobile(long userId, string mobile)
        {
            _boundMobile[userId] = mobile;

            // The shared bind state follows; a non-empty mobile also marks the mobile as bound there.
            MockBindState state = MockBindEndpoints.Find(_backend, userId);
            if (state != null)
            {
                state.BindMobile = mobile ?? "";
                // Only the mobile bit is set; clearing the mobile leaves the bind bits as they
                // were.
                if (!string.IsNullOrEmpty(mobile)) state.BindValue |= BindInfo.BitOf(3);
            }
        }

        private MockAccountEndpoints(MockHttpBackend backend)
        {
            _backend = backend;
        }

        // The store registered for this backend, or null when there is none.
        public static MockAccountEndpoints Find(MockHttpBackend backend)
        {
            MockAccountEndpoints found;
            return backend != null && Stores.TryGetValue(backend, out found) ? found : null;
        }

        public static MockAccountEndpoints Register(MockHttpBackend backend)
        {
            if (backend == null) throw new ArgumentNullException("backend");

            var store = new MockAccountEndpoints(backend);
            // Registering again replaces the store Find returns for this backend.
            Stores.Remove(backend);
            Stores.Add(backend, store);

            backend.RegisterEndpoint(ChangePasswordPath,   r => store.ChangePassword(r),  true);
            backend.RegisterEndpoint(ForgetPasswordPath,   r => store.ForgetPassword(r),  false);
            backend.RegisterEndpoint(ResetPasswordPath,    r => store.ResetPassword(r),   false);
            backend.RegisterEndpoint(ValidateMobilePath,   r => store.ValidateMobile(r),  true);
            backend.RegisterEndpoint(ChangeBindMobilePath, r => store.ChangeBindMobile(r), true);

            string[] sends = { SendChangePasswordCaptchaPath, SendForgetPasswordCaptchaPath,
                               SendChangeBindCaptchaPath, SendCaptchaPath };
            foreach (string path in sends)
            {
                // Paths already served are left alone, so a richer captcha mock registered first
                // is kept.
                if (backend.HasEndpoint(path)) continue;
                // The forget-password send, like forgetPassword and resetPassword, is registered
                // with false instead of true for the third argument, unlike every other path here.
                backend.RegisterEndpoint(path, r => null,
                    path != SendForgetPasswordCaptchaPath);
            }
            return store;
        }

        private static long UserIdOf(HttpRequest r)
        {
            long userId;
            return long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out userId)
                 ? userId : 0;
        }

        private static MockEndpointError Bad(string what)
        {
            return new MockEndpointError(-9150, "[mock] " + what);
        }

        private string NextToken(string prefix)
        {
            _counter++;
            // D4 pads to four digits, so the first token is MOCK-RESET-0001; past 9999 the numbers
            // simply grow longer.
            return prefix + _counter.ToString("D4", CultureInfo.InvariantCulture);
        }

        // Both passwords arrive encrypted under randomKey; the current one must match before the new one
        // is stored.
        private object ChangePassword(HttpRequest r)
        {
            string key = r.Get("randomKey");
            string current = PasswordCodec.TryDecrypt(r.Get("accountPassword"), key);
            string next = PasswordCodec.TryDecrypt(r.Get("accountNewPassword"), key);
            // An empty current password passes this check and is left to the password comparison;
            // an empty new one is refused.
            if (current == null || string.IsNullOrEmpty(next)) return Bad("changePassword needs randomKey, accountPassword and accountNewPassword");
            long userId = UserIdOf(r);
            if (!_backend.AccountPasswordIs(userId, current))
                return new MockEndpointError(-9151, "[mock] the original password is wrong");

            _backend.SetAccountPassword(userId, next);
            return null;
        }

        // Forget-password step 1: the account, the mobile and the captcha are checked, and a one-time
        // reset token is issued for the account.
        private object ForgetPassword(HttpRequest r)
        {
            string account = r.Get("accountName");
            string mobile = r.Get("mobile");
            long owner;
            // The account is looked up before the mobile and captcha, so an unknown account gives
            // -9152 whatever else is sent.
            if (!_backend.TryGetAccountId(account, out owner))
                return new MockEndpointError(-9152, "[mock] no such account");
            if (string.IsNullOrEmpty(mobile)) return Bad("forgetPassword needs the mobile");
            if (r.Get("captcha") != TempCaptcha)
                return new MockEndpointError(-9153, "[mock] the captcha is wrong");

            // An account with no bound mobile takes the given one at face value.
            string bound = GetBoundMobile(owner);
            if (bound != null && bound != mobile) return new MockEndpointError(-9155, "[mock] that mobile is not bound to the account");

            string token = NextToken("MOCK-RESET-");
            // Tokens record the account name rather than the id, and several tokens for one
            // account may be live at once.
            _resetTokens[token] = account;
            return new JsonObject().Add("resetPasswordToken", token);
        }

        // Forget-password step 2: the reset token must have been issued for this account; it is spent and
        // the new password stored.
        private object ResetPassword(HttpRequest r)
        {
            string account = r.Get("accountName");
            string token = r.Get("resetPasswordToken");
            string next = PasswordCodec.TryDecrypt(r.Get("accountPassword"), r.Get("randomKey"));
            if (string.IsNullOrEmpty(next)) return Bad("resetPassword needs randomKey and accountPassword");

            string promised;
            long owner;
            // A token issued for another account is refused, and then stays unspent for its own
            // account.
            if (token == null || !_resetTokens.TryGetValue(token, out promised)
                || promised != account || !_backend.TryGetAccountId(account, out owner))
                return new MockEndpointError(-9154, "[mock] the reset token is not valid");

            // The token is spent only once the password is about to be stored, so a refused
            // request leaves it usable.
            _resetTokens.Remove(token);
            _backend.SetAccountPassword(owner, next);
            return null;
        }

        // The old mobile and its captcha are checked here, and a sign remembering them is issued for
        // changeBindMobile.
        private object ValidateMobile(HttpRequest r)
        {
            string oldMobile = r.Get("oldMobile");
            if (string.IsNullOrEmpty(oldMobile)) return Bad("validateMobile needs oldMobile");
            if (r.Get("oldCaptcha") != TempCaptcha)
                return new MockEndpointError(-9153, "[mock] the captcha is wrong");

            long userId = UserIdOf(r);
            string bound = GetBoundMobile(userId);
            // As in forgetPassword, a user with no bound mobile has any old mobile accepted.
            if (bound != null && bound != oldMobile) return new MockEndpointError(-9155, "[mock] that mobile is not bound to the account");

            string sign = NextToken("MOCK-SIGN-");
            _signs[sign] = new Sign { UserId = userId, OldMobile = oldMobile, OldCaptcha = r.Get("oldCaptcha") };
            return new JsonObject().Add("sign", sign);
        }

        // The sign must belong to this user and to the old mobile and captcha it was issued for; then the
        // captcha on the new number is checked, the sign spent and the new mobile bound.
        private object ChangeBindMobile(HttpRequest r)
        {
            string newMobile = r.Get("newMobile");
            if (string.IsNullOrEmpty(newMobile)) return Bad("changeBindMobile needs newMobile");

            long userId = UserIdOf(r);
            Sign issued;
            string sign = r.Get("sign");
            // The old mobile and captcha must be sent again exactly as first given, so a sign
            // cannot be moved to another number.
            if (sign == null || !_signs.TryGetValue(sign, out issued) || issued.UserId != userId
                || issued.OldMobile != r.Get("oldMobile") || issued.OldCaptcha != r.Get("oldCaptcha"))
                return new MockEndpointError(-9154, "[mock] the sign is not valid");

            if (r.Get("newCaptcha") != TempCaptcha)
                return new MockEndpointError(-9153, "[mock] the captcha is wrong");

            // A wrong new captcha leaves the sign live, so the step can be retried.
            _signs.Remove(sign);
            SetBoundMobile(userId, newMobile);
            return new JsonObject().Add("newMobile", newMobile);
        }

        private struct Sign
        {
            public long   UserId;
            public string OldMobile;
            public string OldCaptcha;
        }
    }
}
