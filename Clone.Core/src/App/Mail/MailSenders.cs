/*
 * Picks a mail row's title key and icon from its sender code. TitleKey only joins the prefix and
 * the id text, and IsSenderCode only checks the range 1000 to 1019. IconFor tries the static table
 * first, then gives sender 1001 its own award check, then falls back to notice icons. The table is
 * only read, so the class keeps no changing state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.Mail {
    /// <summary>
    ///     邮件行按发信人编号选择标题键与图标。
    /// </summary>
    public static class MailSenders {
        /// <summary>
        /// Equals what TitleKey("1000") returns.
        /// </summary>
        public const string DefaultTitleKey = "mail_type_1000";

        /// <summary>
        /// Codes 1002 and 1003 both map to Invite, and 1008 and 1015 both map to Football. Codes
        /// 1000, 1001, 1006, 1014 and 1019 have no entry; 1001 is handled below and the rest get
        /// the notice icons.
        /// </summary>
        static readonly Dictionary<int, MailIconKind> SpriteMap = new Dictionary<int, MailIconKind> {
            { 1002, MailIconKind.Invite },
            { 1003, MailIconKind.Invite },
            { 1004, MailIconKind.PhoneCard },
            { 1005, MailIconKind.SystemMailWithAward },
            { 1007, MailIconKind.SystemMailWithoutAward },
            { 1008, MailIconKind.Football },
            { 1009, MailIconKind.RankMatch },
            { 1010, MailIconKind.Question },
            { 1011, MailIconKind.Partner },
            { 1012, MailIconKind.GoldTran },
            { 1013, MailIconKind.QuickMatchRank },
            { 1015, MailIconKind.Football },
            { 1016, MailIconKind.QuickMatchChampion },
            { 1017, MailIconKind.Gift },
            { 1018, MailIconKind.AMatch }
        };

        /// <remarks>
        ///     "mail_type_" 与发信人编号的字符串拼接。
        /// </remarks>
        public static string TitleKey(string sendUserId) => "mail_type_" + sendUserId;

        /// <remarks>
        ///     系统发信人编号为 1000-1019。
        /// </remarks>
        public static bool IsSenderCode(long sendUserId) =>
            sendUserId is >= 1000 and <= 1019;

        public static MailIconPick IconFor(long sendUserId, int awardStatus, string awardIds) {
            // The range check keeps the int cast from wrapping, so large ids cannot alias a mapped
            // sender.
            if (sendUserId is >= int.MinValue and <= int.MaxValue
                && SpriteMap.TryGetValue((int)sendUserId, out MailIconKind kind)) {
                // Only sender 1011 gets scale 0.65; every other mapped sender gets 0.9. The
                // branches below never set Scale.
                return new MailIconPick {
                    Kind = kind,
                    Scale = sendUserId == 1011 ? 0.65f : 0.9f
                };
            }

            if (sendUserId == 1001) {
                // Status 0 returns before awardIds is read.
                if (awardStatus == 0) {
                    return new MailIconPick { Kind = MailIconKind.SystemMailWithoutAward };
                }

                // Sender 1001 with award id exactly 1 is shown as a mail without an award.
                bool remove = long.TryParse(
                                  (awardIds ?? "").Trim(),
                                  NumberStyles.Integer,
                                  CultureInfo.InvariantCulture,
                                  out long id) &&
                              id == 1;
                // For example, " 1 " trims to 1 and shows without an award. "1,2", blank or null
                // ids fail to parse and show with an award.
                return new MailIconPick {
                    Kind = remove
                        ? MailIconKind.SystemMailWithoutAward
                        : MailIconKind.SystemMailWithAward
                };
            }

            // Unmapped senders fall back to a notice icon chosen by award status.
            return new MailIconPick { Kind = awardStatus == 0 ? MailIconKind.Notice : MailIconKind.UnreadNotice };
        }
    }
}
