using System;

namespace Clone.Core.Slot
{
    /// <summary>
    /// The player's relief state: the grant, today's count against its cap and the coin floor.
    /// </summary>
    public sealed class ReliefInfo
    {
        public long ReceiveJq { get; set; }

        public int ReceiveCount { get; set; }

        public int ReceiveMaxNum { get; set; }

        /// <summary>The floor, inclusive: a player with exactly ReceiveMinJq left is relief-eligible.</summary>
        public long ReceiveMinJq { get; set; }

        /// <summary>
        /// False once today's count reaches the cap; a zero cap never passes.
        /// </summary>
        public bool HasReliefTimes => ReceiveCount < ReceiveMaxNum;

        public bool IsReliefJq(long jq) => jq <= ReceiveMinJq;
    }

    /// <summary>
    /// The switches a relief check applies.
    /// </summary>
    public sealed class ReliefCheckerRule
    {
        /// <summary>Whether exhausting today's cap counts against being eligible.</summary>
        public bool CheckTime { get; set; }

        /// <summary>Whether a failing check yields the hint.</summary>
        public bool Tip { get; set; } = true;

        /// <summary>Whether the jq leg counts.</summary>
        public bool CheckJq { get; set; } = true;

        /// <summary>An extra jq gate on top of the floor.</summary>
        public Func<long, bool> ExtraJqChecker { get; set; }

        /// <summary>The relief check, plus the extra jq checker, reporting each leg separately from the verdict.</summary>
        public ReliefDecision Decide(long? overrideJq, long allJq, ReliefInfo info)
        {
            var jq = overrideJq ?? allJq;
            // A null info fails both legs.
            var jqPass = info != null && info.IsReliefJq(jq);
            if (ExtraJqChecker != null)
            {
                // The extra gate only narrows the floor check, never widens it.
                jqPass = jqPass && ExtraJqChecker(jq);
            }
            var timesPass = info != null && info.HasReliefTimes;

            // A false CheckTime/CheckJq switch skips that leg.
            var show = true;
            // With both switches off, show is always true.
            if (CheckJq) show &= jqPass;
            if (CheckTime) show &= timesPass;

            // The hint is raised only for a failed verdict and only when Tip allows it.
            return new ReliefDecision(show, jqPass, timesPass, notEnoughTip: !show && Tip);
        }
    }

    /// <summary>
    /// A relief check's verdict.
    /// </summary>
    public readonly struct ReliefDecision
    {
        public ReliefDecision(bool show, bool jqPass, bool timesPass, bool notEnoughTip)
        {
            Show = show;
            JqPass = jqPass;
            TimesPass = timesPass;
            NotEnoughTip = notEnoughTip;
        }

        public bool Show { get; }

        public bool JqPass { get; }

        public bool TimesPass { get; }

        /// <summary>Whether the not-enough-gold hint shows.</summary>
        public bool NotEnoughTip { get; }

        /// <summary>The jq leg failed.</summary>
        public bool TooMuchJq => !JqPass;

        /// <summary>The times leg failed.</summary>
        public bool NoTimes => !TimesPass;
    }

    /// <summary>
    /// Where a need-more-gold decision ends.
    /// </summary>
    public enum NeedMoreGoldStep
    {
        /// <summary>Only the shop is wanted.</summary>
        FirstGiftShop,

        /// <summary>jq plus the safety margin reaches what the game costs.</summary>
        SafeGoldTip,

        /// <summary>The relief check passed: may show the relief window.</summary>
        Relief,

        /// <summary>The relief check failed.</summary>
        NoRelief,
    }

    public sealed class NeedMoreGoldResult
    {
        public NeedMoreGoldStep Step { get; internal set; }

        /// <summary>Only meaningful for Relief and NoRelief.</summary>
        public ReliefDecision Relief { get; internal set; }

        /// <summary>The not-enough-gold hint: only on the failure branch.</summary>
        public bool NotEnoughTip => Step == NeedMoreGoldStep.NoRelief && Relief.NotEnoughTip;

        /// <summary>On the failure branch, jq passed but no times are left.</summary>
        public bool RaisesBrokeAndNoRelief => Step == NeedMoreGoldStep.NoRelief && !Relief.TooMuchJq && Relief.NoTimes;

        /// <summary>The shop opens when only the shop was wanted, or when relief failed on either leg.</summary>
        public bool OpensFirstGiftShop =>
            Step == NeedMoreGoldStep.FirstGiftShop
            || (Step == NeedMoreGoldStep.NoRelief && (Relief.TooMuchJq || Relief.NoTimes));

        public override string ToString() =>
            Step + (Step == NeedMoreGoldStep.Relief || Step == NeedMoreGoldStep.NoRelief
                ? $" (jqPass {Relief.JqPass}, timesPass {Relief.TimesPass}, tip {NotEnoughTip}, broke {RaisesBrokeAndNoRelief}, shop {OpensFirstGiftShop})"
                : "");
    }

    /// <summary>
    /// How a player short of gold gets more: the shop, the safety-margin tip, or the relief check.
    /// </summary>
    public static class NeedMoreGoldRule
    {
        /// <summary>
        /// The relief rule with the times leg on and an extra gate: jq strictly below forceJq.
        /// </summary>
        public static ReliefCheckerRule BGameChecker(long forceJq) => new ReliefCheckerRule
        {
            CheckTime = true,
            ExtraJqChecker = jq => jq < forceJq,
        };

        /// <summary>The safety-margin test: jq, padded with safeJq, still below what the game costs next.</summary>
        public static bool CheckSafeJq(long needJq, long jq, long safeJq) => jq + safeJq < needJq;

        /// <summary>
        /// Order matters: shop-only wins first, then a player who covers needJq with the margin
        /// gets the tip and never reaches the relief check.
        /// </summary>
        public static NeedMoreGoldResult Decide(bool onlyShowShop, long needJq, long? overrideCurGold, long jq, long safeJq, ReliefInfo info, long forceJq)
        {
            var result = new NeedMoreGoldResult();

            if (onlyShowShop)
            {
                result.Step = NeedMoreGoldStep.FirstGiftShop;
                return result;
            }

            // E.g. needJq 100, jq 60, safeJq 50: 110 is not below 100, so the tip shows.
            if (!CheckSafeJq(needJq, jq, safeJq))
            {
                result.Step = NeedMoreGoldStep.SafeGoldTip;
                return result;
            }

            // Without an override, the relief check sees jq padded by safeJq, so the floor and
            // forceJq apply to the padded amount.
            result.Relief = BGameChecker(forceJq).Decide(overrideCurGold, jq + safeJq, info);
            result.Step = result.Relief.Show ? NeedMoreGoldStep.Relief : NeedMoreGoldStep.NoRelief;
            return result;
        }
    }
}
