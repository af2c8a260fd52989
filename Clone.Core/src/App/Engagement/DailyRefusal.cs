/*
 * Maps the server's refusal codes to the Arabic message shown to the player. A code with no case
 * of its own falls to one generic message.
 */
namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     Why the server refuses a daily reward.
    /// </summary>
    public static class DailyRefusal
    {
        public const string NotPlayed = "not_played";
        public const string NotEarned = "not_earned";
        public const string NotReached = "not_reached";
        public const string NotComplete = "not_complete";
        public const string Unknown = "unknown";
        public const string CapReached = "cap_reached";
        public const string ClockBehind = "clock_behind";

        /// <summary>
        /// Unknown has no case, so it shares the default text with unrecognised codes. A null
        /// reason also reaches default, because a switch on a null string matches no case.
        /// </summary>
        public static string Text(string reason)
        {
            switch (reason)
            {
                case NotPlayed:
                    return "أكمل مهمة واحدة على الأقل اليوم لفتح الصندوق";
                case NotEarned:
                    return "لم تحصل على هذا الصندوق بعد";
                case NotReached:
                    return "لم تصل إلى هذه المكافأة بعد";
                case NotComplete:
                    return "لم تكتمل هذه المهمة بعد";
                case CapReached:
                    return "وصلت إلى الحد اليومي لمكافآت المهام";
                case ClockBehind:
                    return "ساعة الخادم متأخرة عن آخر استلام، حاول لاحقا";
                default:
                    return "تعذر استلام المكافأة الآن";
            }
        }
    }
}
