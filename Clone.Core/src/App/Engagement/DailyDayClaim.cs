using System;

namespace Clone.Core.App.Engagement
{
    /// <summary>
    ///     How the day's reward is offered now, computed against the set's cap so the screen can never promise more than
    ///     the server will pay.
    /// </summary>
    public sealed class DailyDayClaim
    {
        public bool Interactable;

        /// <summary>
        ///     True once today's step has been claimed.
        /// </summary>
        public bool Taken;

        public DailyDayPay Pay;
        public long PayRaw;

        /// <summary>
        ///     True when the figure on the button is a cap answer rather than the awarded step.
        /// </summary>
        public bool CapLimits
        {
            // Chest and the plain step are the two answers that show the awarded step itself.
            get { return Pay == DailyDayPay.Remainder || Pay == DailyDayPay.Nothing; }
        }

        /// <summary>
        ///     What the next claim would pay: the award of the day the ladder is about to offer.
        /// </summary>
        public static long StepOf(DailyRewardsState s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            // With a drop pending, the claim pays the ladder day after the drop target, not the
            // next day reported.
            if (!s.DropTo.HasValue)
                return s.NextAwardRaw;

            // DropTo is 0-based against the ladder's day numbers: a drop to 2 offers day 3.
            int next = s.DropTo.Value + 1;
            foreach (DailyLadderDay d in s.Ladder)
                if (d.Day == next)
                    return d.AwardRaw;

            // A ladder without that day falls back to the reported next award.
            return s.NextAwardRaw;
        }

        public static DailyDayClaim Of(DailyRewardsState s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            var c = new DailyDayClaim();
            // A disabled state gives a claim that cannot be pressed and shows nothing paid.
            if (!s.Enabled)
                return c;

            if (s.ClaimedToday)
            {
                c.Taken = true;
                return c;
            }

            c.Interactable = true;

            long step = StepOf(s);
            // A zero or negative step means the day pays a chest rather than coins, and the cap is
            // not consulted.
            if (step <= 0)
            {
                c.Pay = DailyDayPay.Chest;
                return c;
            }

            if (!s.HasCap)
            {
                c.PayRaw = step;
                return c;
            }

            // A negative remainder from the server is treated as nothing left.
            long left = Math.Max(0, s.CapRemainingRaw);
            if (left <= 0)
            {
                c.Pay = DailyDayPay.Nothing;
                c.PayRaw = 0;
                return c;
            }

            // Only the part that fits is shown: a step of 500 with 200 left shows 200.
            if (step > left)
            {
                c.Pay = DailyDayPay.Remainder;
                c.PayRaw = left;
            }
            else
                c.PayRaw = step;

            return c;
        }
    }
}
