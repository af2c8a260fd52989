using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Clone.Core.App.Backend;

namespace Clone.Core.App.Account
{
    // The server's login-type ids, with the deposit password as one more entry the safe center
    // lists.
    public static class ELoginType
    {
        /// <summary>
        /// These are the server's ids, so a renumbered value no longer matches what the server
        /// sends.
        /// </summary>
        public const int Register = -2;
        public const int Null = -1;
        public const int Other = 0;
        public const int FB = 1;
        public const int Google = 2;
        public const int PhoneNum = 3;
        public const int Account = 4;
        public const int Apple = 5;
        public const int HM = 6;
        /// <summary>
        /// 200 is above 64, so BindInfo.BitOf gives it no bit and IsBind never reports it as bound.
        /// </summary>
        public const int DepositPassword = 200;

        // The login types in the order the safe center lists them.
        public static int[] ShowOrder()
            => new[] { Account, DepositPassword, PhoneNum, Google, HM, Apple, FB };
    }

    // One login type's binding reward: award ids with their amounts.
    public sealed class BindAwardConfig
    {
        public int LoginType { get; }

        // Ids paired with amounts by position; a missing amount is zero, and a repeated id keeps
        // where it first stood with the last amount.
        private readonly List<KeyValuePair<int, long>> _awards = new List<KeyValuePair<int, long>>();

        /// <summary>
        /// Amounts beyond the ids' count are ignored, and a null id list leaves the reward empty.
        /// </summary>
        public BindAwardConfig(int loginType, IList<int> awardIdList, IList<long> awardNumList)
        {
            LoginType = loginType;

            if (awardIdList == null)
            {
                return;
            }

            for (var i = 0; i < awardIdList.Count; i++)
            {
                var amount = awardNumList != null && i < awardNumList.Count ? awardNumList[i] : 0L;
                // A linear search per id keeps the first position of a repeated id, so the display
                // order stays that of first appearance.
                var existing = _awards.FindIndex(kv => kv.Key == awardIdList[i]);

                if (existing >= 0)
                {
                    // The later amount replaces the earlier one rather than adding to it.
                    _awards[existing] = new KeyValuePair<int, long>(awardIdList[i], amount);
                }
                else
                {
                    _awards.Add(new KeyValuePair<int, long>(awardIdList[i], amount));
                }
            }
        }

        public IReadOnlyList<KeyValuePair<int, long>> AwardMap => _awards;

        // The amount awarded for `id`, zero when the reward has none.
        public long GetAwardNum(int id)
        {
            foreach (var kv in _awards)
            {
                if (kv.Key == id)
                {
                    return kv.Value;
                }
            }

            return 0L;
        }
    }

    // Which login types an account has bound, as a bit mask, and the rewards each binding pays.
    // A type is bound when its bit is set; "only bound" means no other bit is set.
    public sealed class BindInfo
    {
        // Raised when a binding is added.
        public event Action<BindInfo> OnBindValueChange;

        // The bound login types as bits.
        public long BindValue { get; private set; }

        // The phone number the account is bound to.
        public string BindMobile { get; private set; }

        public string BindAccountName { get; private set; }

        /// <summary>
        /// Rewards are merged into the existing map, so a type not in `awards` keeps its earlier
        /// reward, and a null `awards` clears nothing.
        /// </summary>
        public void SetInfo(
            string bindMobile, long bindValue, string bindAccountName, IEnumerable<BindAwardConfig> awards)
        {
            SetBindMobile(bindMobile);

            // The mask is replaced outright, and OnBindValueChange is not raised here.
            BindValue = bindValue;

            if (awards != null)
            {
                foreach (var award in awards)
                {
                    _awardConfigMap[award.LoginType] = award;
                }
            }

            BindAccountName = bindAccountName;
        }

        public void SetBindMobile(string phone)
        {
            BindMobile = phone;
        }

        // A guest account has bound nothing.
        public bool IsGuest => BindValue == 0;

        // The bit for one login type; a type outside 1 to 64 has none.
        public static long BitOf(int loginType)
        {
            // Type 1 is bit 0. Google (2) is value 2 and HM (6) is value 32, while Other, Null and
            // Register give zero.
            var shift = loginType - 1;

            return shift < 0 || shift >= 64 ? 0 : 1L << shift;
        }

        public bool IsBind(int loginType)
        {
            // Other has no bit anyway; the early return keeps it false even if the mask math
            // changes.
            if (loginType == ELoginType.Other)
            {
                return false;
            }

            return (BindValue & BitOf(loginType)) > 0;
        }

        /// <summary>
        /// For a type with no bit this is true only for a guest (mask zero).
        /// </summary>
        public bool IsOnlyBindType(int loginType)
        {
            return BindValue == BitOf(loginType);
        }

        public void AddBindType(int type)
        {
            // A type with no bit leaves the mask unchanged but still raises the event.
            BindValue |= BitOf(type);

            OnBindValueChange?.Invoke(this);
        }

        public BindAwardConfig GetBindAwardConfig(int loginType)
        {
            _awardConfigMap.TryGetValue(loginType, out var config);

            return config;
        }

        public IReadOnlyList<KeyValuePair<int, long>> GetBindAwardMap(int type)
        {
            var config = GetBindAwardConfig(type);

            return config == null ? Array.Empty<KeyValuePair<int, long>>() : config.AwardMap;
        }

        // login type -> its reward; a repeated type keeps the last.
        private readonly Dictionary<int, BindAwardConfig> _awardConfigMap = new Dictionary<int, BindAwardConfig>();
    }

    // Deleting an account: which page of the flow applies, and how the flow reacts to answers.
    public static class DelAccountRules
    {
        public const int CaptchaTypeAccountLogout = 8;

        // The page follows what the account has bound; an account with neither has none.
        public static DelAccountPage PageFor(bool bindAc, bool bindPhone)
        {
            // With both bound, the page asks for phone and password together.
            return (bindAc, bindPhone) switch
            {
                (true, true) => DelAccountPage.PhonePwd,
                (true, false) => DelAccountPage.Pwd,
                (false, true) => DelAccountPage.Phone,
                _ => DelAccountPage.None
            };
        }

        // Only an account with a bound name or phone goes through the check window.
        public static bool NeedsCheckWindow(bool bindAc, bool bindPhone)
        {
            return bindAc || bindPhone;
        }

        /// <summary>
        /// Same condition as NeedsCheckWindow: the final confirm deletes directly only after the
        /// check window has run.
        /// </summary>
        public static bool FinalConfirmDeletesDirectly(bool bindAc, bool bindPhone)
        {
            return bindAc || bindPhone;
        }

        // A failed answer with -1012 means the server no longer holds the session.
        public static bool SignErrorReturnsToStart(bool suc, int? ret)
        {
            // Only a failed answer with a ret present counts; a null ret never returns to start.
            return !suc && ret.HasValue && ret.Value == -1012;
        }

        // The windows closed when the flow returns to its start.
        public static readonly IReadOnlyList<string> ReturnToStartCloses = new[]
        {
            "UIDelAccountFinalConfirmAlertWindow",
            "UIDelAccountAgreeWindow",
            "UIDelAccountCheckWindow"
        };
    }

    // One request of the deletion flow: its path and query.
    public sealed class DelAccountRequest
    {
        public string Path { get; }
        public Dictionary<string, string> Query { get; }

        public DelAccountRequest(string path, Dictionary<string, string> query)
        {
            Path = path;
            Query = query;
        }
    }

    // Deleting an account, whose steps each return the sign the next one must send.
    public sealed class DelAccountSession
    {
        public const string StartDeletePath = "account/validateLogout.do";
        public const string CheckAccountPath = "account/validateLogoutProfile.do";
        public const string FinalDeletePath = "account/confirmLogout.do";

        private readonly Func<long> _unixSeconds;

        public string SignToCheck { get; private set; }
        public string SignToDelete { get; private set; }

        public DelAccountSession(Func<long> unixSeconds)
        {
            _unixSeconds = unixSeconds ?? throw new ArgumentNullException(nameof(unixSeconds));
        }

        public DelAccountRequest ReqStartDelete()
        {
            return new DelAccountRequest(StartDeletePath, new Dictionary<string, string>());
        }

        /// <summary>
        /// A failed answer keeps any earlier sign, so a retry after failure can still send an old
        /// one.
        /// </summary>
        public void OnStartDeleteAnswer(bool suc, string sign)
        {
            if (!suc)
            {
                return;
            }

            SignToCheck = sign;
        }

        // A missing sign or input goes out empty.
        public DelAccountRequest ReqCheckAccount(
            string phone,
            string captcha,
            string acName,
            string acPwd)
        {
            // This assigns the property, so after the first check request SignToCheck is "" rather
            // than null.
            SignToCheck ??= "";

            // The password is encrypted with a key made from the current seconds.
            var randomKey = PasswordCodec.MakeRandomKey(_unixSeconds());
            // A null password is encrypted as an empty one rather than rejected.
            var encrypted = PasswordCodec.Encrypt(acPwd ?? "", randomKey);

            return new DelAccountRequest(
                CheckAccountPath,
                new Dictionary<string, string>
                {
                    { "sign", SignToCheck },
                    { "accountName", acName ?? "" },
                    { "accountPassword", encrypted },
                    { "randomKey", randomKey },
                    { "bindMobile", phone ?? "" },
                    { "newCaptcha", captcha ?? "" }
                });
        }

        /// <summary>
        /// As with the start answer, a failure leaves the earlier SignToDelete in place.
        /// </summary>
        public void OnCheckAccountAnswer(bool suc, string sign)
        {
            if (!suc)
            {
                return;
            }

            SignToDelete = sign;
        }

        public DelAccountRequest ReqFinalDelete()
        {
            // Without a successful check answer, the final request goes out with an empty sign.
            SignToDelete ??= "";

            return new DelAccountRequest(
                FinalDeletePath,
                new Dictionary<string, string> { { "sign", SignToDelete } });
        }
    }

    // What a profile-change answer asks of the screen.
    public sealed class ProfileChangeOutcome
    {
        public bool Ok { get; }
        public string Message { get; }
        public bool HideUploadCell { get; }
        public bool RefreshDiamonds { get; }
        public bool Silent { get; }

        public ProfileChangeOutcome(bool ok, string message, bool hideUploadCell, bool refreshDiamonds,
                                    bool silent = false)
        {
            Ok = ok;
            // A null message becomes "", so readers can test Length without a null check.
            Message = message ?? "";
            HideUploadCell = hideUploadCell;
            RefreshDiamonds = refreshDiamonds;
            Silent = silent;
        }
    }

    // The server's answers for changing the profile or uploading an avatar.
    public static class ProfileChangeRules
    {
        // ret == int.MinValue is the transport failure: no reply, so nothing is shown. -1316 also
        // refreshes the diamonds.
        public static ProfileChangeOutcome ClassifyUpdate(ServerReply reply)
        {
            // The transport check comes before Success, so a missing reply is never shown as an
            // error text.
            if (reply == null || reply.Ret == int.MinValue)
            {
                return new ProfileChangeOutcome(false, "", false, false);
            }

            if (reply.Success)
            {
                return new ProfileChangeOutcome(true, "", false, false);
            }

            // A silent failure carries no text, and the screen shows nothing for it.
            if (reply.Silent)
            {
                return new ProfileChangeOutcome(false, "", false, false, silent: true);
            }

            return new ProfileChangeOutcome(
                false,
                TextOf(reply),
                hideUploadCell: false,
                refreshDiamonds: reply.Ret == -1316);
        }

        // -1206 also hides the upload cell.
        public static ProfileChangeOutcome ClassifyUpload(ServerReply reply)
        {
            if (reply == null || reply.Ret == int.MinValue)
            {
                return new ProfileChangeOutcome(false, "", false, false);
            }

            if (reply.Success)
            {
                return new ProfileChangeOutcome(true, "", false, false);
            }

            if (reply.Silent)
            {
                return new ProfileChangeOutcome(false, "", false, false, silent: true);
            }

            return new ProfileChangeOutcome(
                false,
                TextOf(reply),
                hideUploadCell: reply.Ret == -1206,
                refreshDiamonds: false);
        }

        private static string TextOf(ServerReply r)
        {
            // When the server sends no text the ret code is shown instead, e.g. "ret -1316",
            // formatted the same under any culture.
            return r.Msg.Length > 0
                ? r.Msg
                : "ret " + r.Ret.ToString(CultureInfo.InvariantCulture);
        }
    }

    // One row of the safe center: its picture and its description.
    public readonly struct SafeCenterDes
    {
        public readonly string Sprite;
        public readonly string Des;

        public SafeCenterDes(string sprite, string des)
        {
            Sprite = sprite;
            Des = des;
        }
    }

    // The safe center's rows, counter, button and descriptions.
    public static class SafeCenterRules
    {
        // The rows in display order: the opened login types, the phone unless the account is an
        // other-country Google one, and the bank password when it is opened.
        public static List<int> BuildBindTypes(
            IEnumerable<int> openLoginTypes,
            bool isOtherGoogle,
            bool openSetBankPassword)
        {
            // A set, so a type repeated in `openLoginTypes` still gives one row.
            var open = new HashSet<int>();

            if (openLoginTypes != null)
            {
                foreach (var t in openLoginTypes)
                {
                    open.Add(t);
                }
            }

            var attach = new List<int>();

            // Walking ShowOrder makes the row order fixed, whatever order the open types arrive
            // in.
            foreach (var t in ELoginType.ShowOrder())
            {
                // The phone row is added even when the phone is not among the opened types.
                if (open.Contains(t) || (t == ELoginType.PhoneNum && !isOtherGoogle))
                {
                    attach.Add(t);
                }

                if (t == ELoginType.DepositPassword && openSetBankPassword)
                {
                    attach.Add(ELoginType.DepositPassword);
                }
            }

            return attach;
        }

        // The stars lit for the bound count. With no rows every star is lit; with no more rows
        // than stars, each star beyond the rows counts as lit.
        public static int StarCount(int totalCount, int bindCount, int starLength)
        {
            // With no rows the count is full, not zero, so an empty list shows every star lit.
            if (totalCount == 0)
            {
                return starLength;
            }

            if (totalCount <= starLength)
            {
                // For example, 3 rows, 1 bound and 5 stars give 5 - 3 + 1 = 3 lit.
                return starLength - totalCount + bindCount;
            }

            // For example, 8 rows, 3 bound and 5 stars give 15 / 8 = 1 lit. The product is taken
            // in long so a large bindCount cannot overflow int.
            return (int)FloorDiv((long)bindCount * starLength, totalCount);
        }

        // Integer division rounding toward negative infinity.
        public static long FloorDiv(long a, long b)
        {
            if (b == 0)
            {
                throw new DivideByZeroException();
            }

            // C# division truncates toward zero. For -7 / 2 that gives -3, and the step below
            // turns it into -4.
            var truncated = a / b;

            return a % b != 0 && (a < 0) != (b < 0) ? truncated - 1 : truncated;
        }

        public static int CountBound(IEnumerable<int> bindTypes, BindInfo info, bool hasBankPassword)
        {
            var count = 0;

            foreach (var t in bindTypes)
            {
                // DepositPassword has no bit, so its row is never counted here; the bank password
                // is counted only through hasBankPassword.
                if (info.IsBind(t))
                {
                    count++;
                }
            }

            if (hasBankPassword)
            {
                count++;
            }

            return count;
        }

        public static SafeCenterButton ButtonState(int bindType, bool isBind)
        {
            if (!isBind)
            {
                return SafeCenterButton.Bind;
            }

            // Third-party sign-ins can't be changed once bound, so they show Done, while account
            // and phone show Change.
            var done = bindType == ELoginType.Google
                       || bindType == ELoginType.FB
                       || bindType == ELoginType.Apple
                       || bindType == ELoginType.HM;

            return done ? SafeCenterButton.Done : SafeCenterButton.Change;
        }

        // The account row and the bank-password row change with their state.
        public static SafeCenterDes Des(int bindType, bool isBind, bool hasBankPassword)
        {
            switch (bindType)
            {
                case ELoginType.FB:
                    return new SafeCenterDes("icon_zh_fb", "Facebook");
                case ELoginType.Google:
                    return new SafeCenterDes("icon_zh_google", "Google");
                case ELoginType.PhoneNum:
                    return new SafeCenterDes("icon_aqzx_phone", "手机号");
                case ELoginType.Apple:
                    return new SafeCenterDes("icon_zh_apple", "AppleLogin");
                case ELoginType.HM:
                    return new SafeCenterDes("icon_aqzx_hm", "HUAWEI");
                case ELoginType.Account:
                    return isBind
                        ? new SafeCenterDes("icon_aqzx_lock", "修改密码")
                        : new SafeCenterDes("icon_aqzx_role", "账号");
                case ELoginType.DepositPassword:
                    return new SafeCenterDes(
                        "yh_mm_icon",
                        hasBankPassword ? "修改银行密码" : "设置银行密码");
                default:
                    // An unknown type gives an empty sprite and text, not null.
                    return new SafeCenterDes("", "");
            }
        }
    }

    // The verification countdown, 120 seconds by default.
    public static class CountDownRule
    {
        public const int DefaultSeconds = 120;

        public static int NormalizeSeconds(int seconds)
        {
            // Zero or a negative count falls back to 120.
            return seconds > 0 ? seconds : DefaultSeconds;
        }

        // A count still running from a recent run leaves less than a full wait.
        public static int? ResumeRemain(double lastStartTime, double now, int seconds)
        {
            var elapsed = now - lastStartTime;

            // A start time of zero or below means no earlier run. A run already past `seconds`
            // also gives null, meaning a full wait.
            if (lastStartTime > 0 && elapsed < seconds)
            {
                // Rounded up, so a part second still shows. For example, a start at 100, now 130.4
                // and 120 seconds give ceil(89.6) = 90.
                return (int)Math.Ceiling(seconds - elapsed);
            }

            return null;
        }

        // Each %s becomes the seconds and %% becomes %.
        public static string FormatLabel(string originText, string seconds)
        {
            if (originText == null)
            {
                return null;
            }

            // One left-to-right pass: a seconds text holding "%s" is not read as a hole itself.
            var output = new StringBuilder();

            for (var i = 0; i < originText.Length; i++)
            {
                var ch = originText[i];

                // A % at the very end, or followed by any other character, is copied as is.
                if (ch == '%' && i + 1 < originText.Length)
                {
                    var next = originText[i + 1];

                    if (next == 's')
                    {
                        // For example, "wait %s s, 100%%" with "30" gives "wait 30 s, 100%".
                        output.Append(seconds);
                        i++;
                        continue;
                    }

                    if (next == '%')
                    {
                        output.Append('%');
                        i++;
                        continue;
                    }
                }

                output.Append(ch);
            }

            return output.ToString();
        }
    }
}
