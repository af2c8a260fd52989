using System;

namespace Clone.Core.App.Bank
{
    /// <summary>
    /// The client-side rules UIDepositAndWithdrawPopUp shares between its three
    /// child panels and BankMgr's gate.
    /// </summary>
    public static class DepositAndWithdrawRule
    {
        /// <summary>(jq * 1/4), at least 100.</summary>
        public static long SmallButton(long jq)
        {
            return CalculateBtnNum(jq, 1, 4, 100);
        }

        /// <summary>(jq * 1/2), at least 20000.</summary>
        public static long MiddleButton(long jq)
        {
            return CalculateBtnNum(jq, 1, 2, 20000);
        }

        /// <summary>(jq * 3/4), at least 1000000.</summary>
        public static long BigButton(long jq)
        {
            return CalculateBtnNum(jq, 3, 4, 1000000);
        }

        /// <summary>Computing button count numbers.</summary>
        public static long CalculateBtnNum(long jq, int nume, int deno, long compNum)
        {
            double tmp = 0;
            // jq 0 skips Log10(0) and returns compNum.
            if (jq != 0)
            {
                double tmpNum = (double)jq * nume / deno;
                double dig = Math.Pow(10, Math.Floor(Math.Log10(tmpNum)));
                // The value is floored to its leading digit: jq 37000 * 1/4 = 9250, dig 1000,
                // giving 9000. Middle with jq 30000 gives 15000, then 10000, then the 20000 floor
                // applies.
                tmp = Math.Floor(tmpNum / dig) * dig;
            }
            return (long)Math.Floor(Math.Max(tmp, compNum));
        }

        /// <summary>
        /// IosSlider.UpdateStepSize_Jq: one thousandth of the max, floored to
        /// its leading digit at its own order of magnitude and at least 100.
        /// </summary>
        public static long SliderGear(long max)
        {
            if (max <= 0)
            {
                return 0;
            }

            // max 1234567 gives 1234.567, ten 1000, gear 1000. max 50000 gives 50, so the 100
            // floor applies.
            double denominator = max / 1000d;
            if (denominator <= 0)
            {
                // Unreachable for a positive max.
                return 100;
            }

            var ten = Math.Pow(10, Math.Floor(Math.Log10(denominator)));
            return (long)Math.Max(Math.Floor(Math.Floor(denominator / ten) * ten), 100d);
        }

        /// <summary>UIDepositPopUp.MatchSliderSchedule: round up to the next gear.</summary>
        public static double MatchSliderSchedule(double v, long gear)
        {
            // v 150 at gear 100 gives 200; 0 stays 0.
            return v == 0 ? 0 : Math.Ceiling(v / gear) * gear;
        }

        /// <summary>UIDepositPopUp.SetSlider_Text: the schedule, capped at the max.</summary>
        public static double SliderText(double v, long gear, long jqMax)
        {
            var scheduled = MatchSliderSchedule(v, gear);
            return scheduled >= jqMax ? jqMax : scheduled;
        }

        /// <summary>The two ordered conditions of BankMgr.JudgeJq.</summary>
        public static JudgeJqResult JudgeJq(long jq, double num)
        {
            // Order matters. Enough gold with both values positive is Ok; otherwise num 0 with
            // non-zero jq is InvalidInput. Everything else, including jq 0, is NotEnoughGold.
            if (jq >= num && jq > 0 && num > 0)
            {
                return JudgeJqResult.Ok;
            }
            return num == 0 && jq != 0 ? JudgeJqResult.InvalidInput : JudgeJqResult.NotEnoughGold;
        }
    }
}
