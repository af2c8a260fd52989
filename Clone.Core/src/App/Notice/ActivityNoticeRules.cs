/*
 * Pure decision helpers for activity notices, the double phone-card prompt and the bonus-point
 * window, plus the pop-frequency verdict for notice windows. Stored values arrive as strings and
 * are parsed with the invariant culture. DoublePhoneDeadline produces the string that
 * ShouldShowDoublePhone later compares against the server time.
 */
using System;
using System.Globalization;
using Clone.Core.Slot;

namespace Clone.Core.App.Notice {
    /// <summary>
    ///     活动公告与双倍话费卡的判定规则。
    /// </summary>
    public static class ActivityNoticeRules {
        public const int PhoneStateNone = 0;

        public const int PhoneStateInTime = 1;

        public const int PhoneStateNextTime = 2;

        public const int PhoneStateOutTime = 3;

        #region 双倍话费卡

        /// <summary>
        ///     存盘值为空或无法解析时显示，否则当前时间超过存盘值才显示。
        /// </summary>
        public static bool ShouldShowDoublePhone(string stored, double serverNow) {
            if (string.IsNullOrEmpty(stored) || !double.TryParse(
                    stored.Trim(),
                    NumberStyles.Float | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                    CultureInfo.InvariantCulture,
                    out double storedValue)) {
                return true;
            }

            // The comparison is strictly greater: with stored "1000" the card stays hidden at
            // serverNow 1000 and shows at 1000.5.
            return serverNow > storedValue;
        }

        /// <summary>
        ///     双倍话费卡截止时刻：当前时间取整加持续秒数后串化。
        /// </summary>
        public static string DoublePhoneDeadline(double serverNow, int durationSecond) =>
            ((long)Math.Floor(serverNow) + durationSecond).ToString(CultureInfo.InvariantCulture);

        #endregion

        /// <summary>
        ///     把 HHMM 形式的整数转成 "HH:MM"，不足四位时前补 0。
        /// </summary>
        public static string DecodeTime(int num) {
            string str = num.ToString(CultureInfo.InvariantCulture);
            // Pads on the left, so 930 becomes "0930" and then "09:30".
            if (str.Length < 4) {
                str = new string('0', 4 - str.Length) + str;
            }

            return str.Substring(0, 2) + ":" + str.Substring(2, 2);
        }

        public static bool IsNotActivity(int state) => state == PhoneStateNone;

        /// <summary>
        /// IsOutTime matches PhoneStateNextTime (2). As a result IsInActive treats state 1, state 3
        /// and any other value except 0 and 2 as active.
        /// </summary>
        public static bool IsOutTime(int state) => state == PhoneStateNextTime;

        public static bool IsInTime(int state) => state == PhoneStateInTime;

        /// <summary>
        ///     既非无活动也非 IsOutTime 时视为活动中。
        /// </summary>
        public static bool IsInActive(int state) => !IsNotActivity(state) && !IsOutTime(state);

        #region BonusPointWindow

        /// <summary>加成文本：bet 减 100 后接 "%+"。</summary>
        public static string BonusText(int bet) => (bet - 100).ToString(CultureInfo.InvariantCulture) + "%+";

        /// <summary>BonusPointWindow:RefreshState 显隐判定：bet &gt; 0 且状态为进行中。</summary>
        public static bool ShouldShowBonus(int bet, int state) => bet > 0 && state == PhoneStateInTime;

        /// <summary>
        ///     存盘时间缺失、无法解析或不在服务器当天时重开面板。
        /// </summary>
        public static bool CheckBonusOpen(string stored, double serverNow, int timeZoneHours) {
            if (string.IsNullOrEmpty(stored) || !double.TryParse(
                    stored.Trim(),
                    NumberStyles.Float | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                    CultureInfo.InvariantCulture,
                    out double storedTime)) {
                // A missing or unparsable value becomes -1, so it reopens the panel, as does any
                // stored negative time. Otherwise the panel reopens unless
                // RankPopRule.IsServerDateTimeToday reports the stored time as today under the
                // given hour offset.
                storedTime = -1;
            }

            if (storedTime < 0) {
                return true;
            }

            return !RankPopRule.IsServerDateTimeToday(storedTime, serverNow, timeZoneHours);
        }

        public const string BonusOpenCacheKey = "UIBonusPointWindow-open:";

        /// <summary>
        /// True only for ids 1 through 999. KeepsPendingBonus is its exact negation, so 0,
        /// negatives and ids of 1000 or more keep the pending bonus.
        /// </summary>
        public static bool IsAGameFun(int gameId) => gameId is < 1000 and > 0;

        public static bool KeepsPendingBonus(int gameId) => !IsAGameFun(gameId);

        #endregion

        #region NoticePopWindow

        /// <summary>活动进行中且存盘值允许时弹出公告。</summary>
        public static bool ShouldOpenNotice(int state, string stored, double serverNow) =>
            IsInTime(state) && ShouldShowDoublePhone(stored, serverNow);

        #endregion
    }

    /// <summary>公告弹窗的频控判定</summary>
    public static class NoticePopRule {
        public const string PopSaveKey = "NoticePopSaveKey_";

        /// <summary>
        /// Pop says whether to show the notice; WriteSaveKey says whether the caller should write
        /// the save value.
        /// </summary>
        public readonly struct Verdict {
            public bool Pop {
                get;
            }

            public bool WriteSaveKey {
                get;
            }

            public Verdict(bool pop, bool writeSaveKey) {
                Pop = pop;
                WriteSaveKey = writeSaveKey;
            }
        }

        public static Verdict Check(
            int? popControl,
            string savedValue,
            bool isDayFirstLogin,
            bool isRealPop) {
            if (popControl == null) {
                return new Verdict(false, false);
            }

            // Mode 1 pops only while nothing is saved, and asks for the save value to be written
            // only when isRealPop is true. Mode 2 pops on the day's first login, and mode 3 always
            // pops. A null or any other mode never pops and never writes.
            return popControl.Value switch {
                1 => string.IsNullOrEmpty(savedValue)
                    ? new Verdict(true, isRealPop)
                    : new Verdict(false, false),
                2 => new Verdict(isDayFirstLogin, false),
                3 => new Verdict(true, false),
                _ => new Verdict(false, false)
            };
        }
    }
}
