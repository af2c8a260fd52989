using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Bank;

namespace Clone.Core.App.Backend {
/// <summary>
/// The five bank-password endpoints of an offline build: the set-for-the-first-time
/// flow, the change-with-the-old-one flow and the check, through which the cashier takes its
/// password.
/// </summary>
/// <remarks>
/// The build keeps the plaintext in memory, which the test reads.
/// </remarks>
public sealed class MockBankPasswordEndpoints {

    #region public endpoints

    /// <summary>
    /// The verification code for setting a password, sending the number a code all the same.
    /// </summary>
    public const string SendCaptchaPath = "captcha/sendSetDepositPasswordCaptcha.do";

    /// <summary>
    /// Checking the code; on success the answer carries the token that the setting is signed with.
    /// </summary>
    public const string ValidateCaptchaPath = "user/validateSetDepositPasswordCaptcha.do";

    /// <summary>
    /// Setting the password with the token that the checking produced.
    /// </summary>
    public const string SetPasswordPath = "user/setDepositPassword.do";

    /// <summary>
    /// Changing the password with the current one.
    /// </summary>
    public const string ChangePasswordPath = "user/changeDepositPassword.do";

    /// <summary>
    /// Checking a password that the cashier is about to send; answers 0 when right and -9130 when wrong.
    /// </summary>
    public const string CheckPasswordPath = "user/withdrawCheckPassword.do";

    /// <summary>
    /// The code the build accepts, because there is nothing to send it.
    /// </summary>
    public const string TempCaptcha = "123456";

    #endregion

    #region state, read by the test

    /// <summary>
    /// Whether the deposit info tells the cashier that a password may be set.
    /// </summary>
    /// <remarks>
    /// Defaults to on.
    /// </remarks>
    public bool CanSetPassword { get; set; } = true;

    /// <summary>
    /// Whether a password has been set.
    /// </summary>
    public bool HasPassword { get { return _password != null; } }

    /// <summary>
    /// Every phone number a code has been sent to.
    /// </summary>
    public List<string> SentPhones { get; } = new List<string>();

    /// <summary>
    /// Forgets the password and any pending set-password token.
    /// </summary>
    public void ClearPassword() {
        // Dropping the token as well means a code validated before the clear cannot set a password
        // afterwards; a new send and validate is needed.
        _password = null;
        _token = null;
    }

    /// <summary>
    /// Sets a password outside the request path.
    /// </summary>
    public void SetPasswordForTest(string password) {
        // This skips the length rule and the token, so any string, even an empty one, becomes the
        // password and HasPassword turns true.
        _password = password;
    }

    /// <summary>
    /// The unmasked deposit info body. With no password set it is the
    /// body that sends the cashier down the lane that sets one the first time.
    /// </summary>
    /// <remarks>
    /// Built per call, so the test reads the password as it is rather than as it stood when
    /// these endpoints registered.
    /// </remarks>
    public JsonObject DepositInfo() {
        return new JsonObject()
            .Add("canSetPassword", CanSetPassword)
            .Add("hasPassword", HasPassword);
    }

    #endregion

    string _password;
    string _sentPhone;
    string _token;
    int _tokenCount;

    /// <summary>
    /// Private, so the only way to get an instance is Register, which always wires all five
    /// endpoints to it.
    /// </summary>
    MockBankPasswordEndpoints() { }

    /// <summary>
    /// Installs the five endpoints.
    /// </summary>
    public static MockBankPasswordEndpoints Register(MockHttpBackend backend) {
        if (backend == null) throw new ArgumentNullException("backend");
        var self = new MockBankPasswordEndpoints();
        // The handlers are bound to this one instance, so every request on this backend shares the
        // one password, phone and token.
        backend.RegisterEndpoint(SendCaptchaPath, self.SendCaptcha, true);
        backend.RegisterEndpoint(ValidateCaptchaPath, self.ValidateCaptcha, true);
        backend.RegisterEndpoint(SetPasswordPath, self.SetPassword, true);
        backend.RegisterEndpoint(ChangePasswordPath, self.ChangePassword, true);
        backend.RegisterEndpoint(CheckPasswordPath, self.CheckPassword, true);
        return self;
    }

    #region helpers

    static string Decrypt(string base64, string randomKey) {
        try {
            // Whatever TryDecrypt returns, null included, passes through; only an
            // ArgumentException is turned into null, and any other exception still escapes.
            return PasswordCodec.TryDecrypt(base64, randomKey);
        }
        catch (ArgumentException) {
            return null;
        }
    }

    #endregion

    #region endpoints

    object SendCaptcha(HttpRequest r) {
        var phone = r.Get("phoneNum");
        if (string.IsNullOrEmpty(phone))
            return new MockEndpointError(-9131, "[mock] phoneNum is required");
        // Only the last number is kept, so a second send to another number makes the earlier
        // number fail validation.
        _sentPhone = phone;
        SentPhones.Add(phone);
        return null;
    }

    object ValidateCaptcha(HttpRequest r) {
        var phone = r.Get("phoneNum");
        // An empty phone is refused even before any send, when _sentPhone is still null and the
        // two would otherwise compare as equal.
        if (string.IsNullOrEmpty(phone) || phone != _sentPhone)
            return new MockEndpointError(-9131, "[mock] no captcha was sent to this phone");
        if (r.Get("captcha") != TempCaptcha)
            return new MockEndpointError(-9132, "[mock] wrong captcha");
        // The counter makes each token different, so a token from an earlier validation stops
        // matching once a newer one is issued, e.g. "mock-set-pwd-1" after "mock-set-pwd-2"
        // exists.
        _tokenCount++;
        _token = "mock-set-pwd-" + _tokenCount.ToString(CultureInfo.InvariantCulture);
        return new JsonObject().Add("setPasswordToken", _token);
    }

    object SetPassword(HttpRequest r) {
        var token = r.Get("setPasswordToken");
        // Comparing against _token, which is null after a set or a clear, makes each token good
        // for one successful set only.
        if (string.IsNullOrEmpty(token) || token != _token)
            return new MockEndpointError(-9133, "[mock] the set-password token is missing or used");
        var pwd = Decrypt(r.Get("password"), r.Get("randomKey"));
        if (pwd == null || !BankPasswordRule.HasValidLength(pwd))
            return new MockEndpointError(-9134, "[mock] the password must be six characters");
        // The token is cleared only after the password passes the length rule, so a rejected
        // password can be retried with the same token.
        _token = null;
        _password = pwd;
        return null;
    }

    object ChangePassword(HttpRequest r) {
        var randomKey = r.Get("randomKey");
        // The old and the new password are both decrypted against the same randomKey from the
        // request.
        var oldPwd = Decrypt(r.Get("password"), randomKey);
        // With no password set this always fails, so a first password has to go through the
        // captcha and token flow.
        if (_password == null || oldPwd != _password)
            return new MockEndpointError(-9130, "[mock] wrong password");
        var newPwd = Decrypt(r.Get("newPassword"), randomKey);
        if (newPwd == null || !BankPasswordRule.HasValidLength(newPwd))
            return new MockEndpointError(-9134, "[mock] the password must be six characters");
        // Unlike a set, a change issues and spends no token.
        _password = newPwd;
        return null;
    }

    /// <summary>
    /// With no password set it lets everything through; with one set it lets through what
    /// carries the password right and refuses the rest.
    /// </summary>
    /// <remarks>
    /// The build keeps a single password for every account.
    /// </remarks>
    public MockEndpointError WithdrawGuard(HttpRequest r) {
        // No password set means withdrawals need none, which matches the first-time lane that
        // DepositInfo announces.
        if (_password == null) return null;
        // A missing or undecodable password gives null, which never equals a set password, so it
        // is refused.
        if (Decrypt(r.Get("password"), r.Get("randomKey")) != _password)
            return new MockEndpointError(-9130, "[mock] wrong password");
        return null;
    }

    object CheckPassword(HttpRequest r) {
        var pwd = Decrypt(r.Get("password"), r.Get("randomKey"));
        if (_password == null || pwd != _password)
            return new MockEndpointError(-9130, "[mock] wrong password");
        return null;
    }

    #endregion
}
}
