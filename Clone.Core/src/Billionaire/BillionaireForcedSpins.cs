/*
 * Produces a spin plan with a requested outcome. A scripted force is built once from its script
 * boards with random seed 1. Every other kind runs a bounded search in which one seeded generator
 * feeds both the per-attempt random seed and the random board source, so the same seed and force
 * always replay the same attempts. Each attempt steers the main board's kind through KindFor,
 * builds the spin with BillionaireSpinBuilder and keeps the first plan that Matches accepts.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// Finds a spin carrying a chosen outcome: a scripted spin is built as
    /// scripted, any other force draws spins from the seed until one matches.
    /// </summary>
    public static class BillionaireForcedSpins
    {
        public static BillionaireSpinPlan Find(BillionaireMockForce force, long bet, ulong seed, BillionaireMockConfig config)
        {
            if (force == null)
            {
                throw new ArgumentNullException("force");
            }
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            if (force.Kind == BillionaireForceKind.Script)
            {
                return BillionaireSpinBuilder.Build(
                    new BillionaireScriptedBoards(force.Script), bet, 1, config.BigWinGrades, "script " + force.Script.Label);
            }
            var rng = new BillionaireMockRng(seed);
            // Each attempt draws a spin whose main board is of the kind the force
            // asks for.
            var source = new BillionaireRandomBoards(rng, config);
            // With a ForceSearchLimit of 0 or less no attempt runs, and the method throws at once.
            for (var attempt = 1; attempt <= config.ForceSearchLimit; attempt++)
            {
                // Set before each Build so the source's next main board has the kind this attempt
                // tries.
                source.ForcedKind = KindFor(force, attempt);
                // The mask clears the sign bit, so the seed recorded on the rounds is never
                // negative.
                var randomSeed = (int)(rng.NextULong() & 0x7FFFFFFF);
                var plan = BillionaireSpinBuilder.Build(source, bet, randomSeed, config.BigWinGrades,
                    "forced " + force + " seed=" + seed.ToString(CultureInfo.InvariantCulture) + " attempt=" + attempt);
                if (Matches(force, plan))
                {
                    return plan;
                }
            }
            throw new InvalidOperationException("no spin with the forced outcome " + force + " in "
                + config.ForceSearchLimit + " draws from seed " + seed + ": try another seed or a larger ForceSearchLimit");
        }

        /// <summary>
        /// RespinChain, CollectorGrowth, CashBox and any kind not listed fall to the default and
        /// try a respin trigger.
        /// </summary>
        private static BillionaireMainKind KindFor(BillionaireMockForce force, int attempt)
        {
            switch (force.Kind)
            {
                case BillionaireForceKind.FreeTrigger:
                case BillionaireForceKind.FreeRetrigger:
                    return BillionaireMainKind.FreeTrigger;
                case BillionaireForceKind.BigWin:
                    // Odd attempts try a respin trigger, even ones a free trigger.
                    return attempt % 2 == 0 ? BillionaireMainKind.FreeTrigger : BillionaireMainKind.RespinTrigger;
                default:
                    return BillionaireMainKind.RespinTrigger;
            }
        }

        /// <summary>
        /// A big win must hit the requested tier exactly, so a plan whose biggest round reaches a
        /// higher tier is rejected too. Unlisted kinds never match, so they use up the search and
        /// throw.
        /// </summary>
        private static bool Matches(BillionaireMockForce force, BillionaireSpinPlan plan)
        {
            switch (force.Kind)
            {
                case BillionaireForceKind.FreeTrigger:
                    return plan.HasFreeGame;
                case BillionaireForceKind.FreeRetrigger:
                    return plan.HasFreeGame && plan.HasRetrigger;
                case BillionaireForceKind.RespinChain:
                    return plan.HasRespin;
                case BillionaireForceKind.CollectorGrowth:
                    return plan.HasRespin && plan.MaxCollectorSize >= force.MinCollectorSize;
                case BillionaireForceKind.CashBox:
                    return plan.HasRespin && plan.HasBox;
                case BillionaireForceKind.BigWin:
                    return plan.MaxTier == force.Tier;
                default:
                    return false;
            }
        }
    }
}
