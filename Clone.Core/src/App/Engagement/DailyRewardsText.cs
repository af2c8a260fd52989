/*
 * Builds every Arabic sentence the daily-rewards screen shows, from a DailyRewardsState, a
 * DailyDayClaim or a DailyClaimResult. Amounts are formatted by the caller's money function. Each
 * method only reads its inputs and returns text. ClaimNotes also tags each note with a kind, so
 * the screen can style it without parsing the text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     Every sentence the daily-rewards screen shows, as data, built from a state snapshot.
    /// </summary>
    public static class DailyRewardsText
    {
        /// <summary>
        /// The spaced bullet that joins the parts of one line.
        /// </summary>
        public const string Sep = "   •   ";
        public const string ChestsTitle = "صناديق المراحل: يظهر المدى قبل الفتح";

        public const string FinishTasksFirst = "تنبيه: أكمل جميع مهام اليوم قبل استلام المكافأة، فالاسترداد يحسب لحظة الاستلام فقط";
        public const string SavedByTasks = "أنهيت جميع المهام: الاستلام الآن ينقذ اليوم الفائت";

        public static string SeasonHeader(int season, int claimedDays, int totalDays)
        {
            return "الموسم " + season + Sep + "تم استلام " + claimedDays + " من " + totalDays + " يوم";
        }

        public static string LadderTag(string state)
        {
            switch (state)
            {
                case "claimed":
                    return "تم";
                case "next":
                    return "اليوم";
                case "tomorrow":
                    return "غدا";
                default:
                    return "";
            }
        }

        public static string DayButton(DailyDayClaim c)
        {
            // The button text depends only on Taken. The pay figure is left to DayPayLine.
            if (!c.Taken)
                return "استلام مكافأة اليوم";

            return "تم الاستلام اليوم";
        }

        public static string DayPayLine(DailyDayClaim c, DailyRewardsState s, Func<long, string> money)
        {
            // Once the day is taken, the line previews tomorrow instead of today.
            if (c.Taken)
                return "غدا: " + Tomorrow(s, money);

            switch (c.Pay)
            {
                case DailyDayPay.Chest:
                    return "اليوم تحصل على صندوق المرحلة";
                case DailyDayPay.Nothing:
                    // A reached cap still shows money(0), so the player sees that the day counts
                    // but pays nothing.
                    return "الحد الشهري اكتمل: ستستلم " + money(0) + " ويحسب اليوم ضمن تتابع أيامك";
                case DailyDayPay.Remainder:
                    // The remainder is shown twice: once as what is left of the cap and once as
                    // what will be paid.
                    return "المتبقي من الحد الشهري " + money(c.PayRaw) + " فقط: ستستلم " + money(c.PayRaw) + " ويحسب اليوم ضمن تتابع أيامك";
                default:
                    return "مكافأة اليوم: " + money(c.PayRaw);
            }
        }

        public static string Tomorrow(DailyRewardsState s, Func<long, string> money)
        {
            // A season rollover overrides tomorrow's award and chest.
            if (s.TomorrowRollover)
                return "يبدأ موسم جديد";

            // An award is shown only for a non-chest day with a nonzero amount. Otherwise the
            // chest text is shown, even for a zero-award ordinary day.
            if (!s.TomorrowChest && s.TomorrowAwardRaw != 0)
                return money(s.TomorrowAwardRaw);

            return "صندوق المرحلة";
        }

        public static string CapLine(DailyRewardsState s, Func<long, string> money)
        {
            if (!s.HasCap)
                return "الحد الشهري: بلا حد";

            // CapReached also covers a negative remaining value. That case shows only spent of
            // monthly, with no remainder.
            if (s.CapReached)
                return "وصلت إلى الحد الشهري: " + money(s.CapSpentRaw) + " من " + money(s.CapMonthlyRaw);

            return "الحد الشهري: " + money(s.CapSpentRaw) + " من " + money(s.CapMonthlyRaw) + Sep + "المتبقي " + money(s.CapRemainingRaw);
        }

        /// <summary>
        ///     What a claim paid: the award, the surprise, the cut at the cap, a saved day and a drop. A repeat says only
        ///     that it was already taken.
        /// </summary>
        public static string AfterClaim(DailyClaimResult r, Func<long, string> money)
        {
            if (r == null)
                return "";

            if (r.AlreadyClaimed)
                return "تم استلامها من قبل";

            // A claim paying no currency opens with a plain "claimed" instead of an amount.
            var text = new StringBuilder(r.AwardRaw > 0 ? "استلمت " + money(r.AwardRaw) : "تم الاستلام");
            if (r.Diamonds > 0)
                text.Append(" و").Append(r.Diamonds).Append(" ماس");

            if (r.Surprise == "x2" || r.Surprise == "x3")
                text.Append(Sep).Append("مفاجأة ").Append(r.Surprise.Replace('x', '\u00d7'));
            else if (r.Surprise == "diamonds")
                text.Append(Sep).Append("مفاجأة ماس");

            if (r.WasCapped)
                text.Append(Sep).Append("الحد الشهري قطع ").Append(money(r.CappedRaw));

            if (r.Recovered)
                text.Append(Sep).Append("تم إنقاذ اليوم الفائت");

            if (r.DroppedTo.HasValue)
                text.Append(Sep).Append("عدت إلى اليوم ").Append(r.DroppedTo.Value + 1);

            return text.ToString();
        }

        /// <summary>
        ///     A task's progress: currency tasks read as currency, every other task as a count.
        /// </summary>
        public static string TaskProgress(DailyTask t, Func<long, string> money)
        {
            // Non-gold tasks show raw counts, for example 3/5. Bet-total tasks pass both numbers
            // through money.
            if (!t.CountsGold)
                return t.Progress + "/" + t.Target;

            return money(t.Progress) + "/" + money(t.Target);
        }

        public static string DropTo(int dropTo)
        {
            // Adds one to dropTo, the same shift AfterClaim uses for DroppedTo.
            return "إذا استلمت الآن ستعود إلى اليوم " + (dropTo + 1);
        }

        /// <summary>
        ///     What the confirmation prints above the reward: a task warning or a saved-day note, and a note when a claim
        ///     is about to drop the climb.
        /// </summary>
        public static List<ClaimNote> ClaimNotes(DailyRewardsState s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            var notes = new List<ClaimNote>();
            // The task warning and the saved-day note exclude each other, and the warning wins
            // when both hold.
            if (s.WarnFinishTasksFirst)
                notes.Add(new ClaimNote { Kind = ClaimNoteKind.FinishTasksFirst, Text = FinishTasksFirst });
            else if (s.RecoveryReady)
                notes.Add(new ClaimNote { Kind = ClaimNoteKind.SavedByTasks, Text = SavedByTasks });

            // The drop note is independent of the recovery note, so a claim can carry two notes.
            if (s.Enabled && !s.ClaimedToday && s.DropTo.HasValue)
                notes.Add(new ClaimNote { Kind = ClaimNoteKind.DropTo, Text = DropTo(s.DropTo.Value) });

            return notes;
        }

        public enum ClaimNoteKind
        {
            FinishTasksFirst,
            SavedByTasks,
            DropTo
        }

        public sealed class ClaimNote
        {
            public ClaimNoteKind Kind;
            public string Text = "";
        }
    }
}
