/*
 * Rounds a held amount down to whole give steps and builds the step, confirmation and success-tip
 * texts for a give window. Type 0 and the enlarge flag choose the gold display scale; other values
 * use the raw count.
 */
using System;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.GoldGive
{
    // Amount rules for giving a currency in fixed steps.
    public static class GiveCurrencyRule
    {
        public const long DiamondSingleNum = 100L;
        public const long PhoneCardSingleNum = 10000L;

        // The held amount rounded down to a whole number of steps.
        public static long MaxCanGive(long held, long step)
        {
            // A zero step would divide by zero in the remainder below, so non-positive steps are
            // rejected first.
            if (step <= 0L)
            {
                throw new ArgumentOutOfRangeException("step", "A give step is a positive number.");
            }
            // C# keeps the sign of held in the remainder. Held 250 with step 100 gives rest 50 and
            // a result of 200. Held -50 gives rest -50, then 50, so the result is -100, rounded
            // toward negative infinity.
            long rest = held % step;
            if (rest < 0L)
            {
                rest += step;
            }
            return held - rest;
        }

        public static long InitialAmount(long step)
        {
            return step;
        }

        public static string StepText(long step, bool enlarge, long goldScale, string sign)
        {
            // With enlarge set, the step goes through the gold display scale before two-decimal
            // formatting; otherwise the raw step is formatted.
            return NumberUtil.Number2stringWithDecimal(enlarge ? NumberUtil.GetDisplayJQ(step, goldScale) : step, 2)
                   + sign;
        }

        // Type 0 is gold, shown on the display scale.
        public static string ConfirmAmountText(int type, long giveNum, long goldScale)
        {
            // Any non-zero type is formatted as the raw count, with no scaling.
            if (type != 0)
            {
                return NumberUtil.Number2stringWithDecimal(giveNum, 2);
            }
            return NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(giveNum, goldScale), 2);
        }

        public static string SuccessTipKey(int type)
        {
            if (type != 0)
            {
                return "成功";
            }
            return "给予金币成功";
        }
    }
}
