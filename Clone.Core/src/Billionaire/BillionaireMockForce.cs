/*
 * Describes one forced outcome for the next deal as a kind plus, for some kinds, a parameter.
 * Every setter is private, so values are set only through the static factories. The factories that
 * take an argument check it before building, so a factory-made force carries an in-range tier, an
 * in-range collector size or a non-null script. Fields that a kind does not use keep their
 * defaults of 0 or null.
 */
using System;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// A forced outcome for the next deal, built through its factory methods.
    /// </summary>
    public sealed class BillionaireMockForce
    {
        public BillionaireForceKind Kind { get; private set; }

        public int Tier { get; private set; }

        public int MinCollectorSize { get; private set; }

        public BillionaireScriptedSpin Script { get; private set; }

        public static BillionaireMockForce FreeTrigger()
        {
            return new BillionaireMockForce { Kind = BillionaireForceKind.FreeTrigger };
        }

        public static BillionaireMockForce FreeRetrigger()
        {
            return new BillionaireMockForce { Kind = BillionaireForceKind.FreeRetrigger };
        }

        public static BillionaireMockForce RespinChain()
        {
            return new BillionaireMockForce { Kind = BillionaireForceKind.RespinChain };
        }

        /// <summary>
        /// Accepts only 3, 4 or 5; a value such as 2 or 6 throws before any force is built.
        /// </summary>
        public static BillionaireMockForce CollectorGrowth(int minSize)
        {
            if (minSize < 3 || minSize > 5)
                throw new ArgumentOutOfRangeException("minSize", "the collector grows to 3, 4 or 5");

            return new BillionaireMockForce { Kind = BillionaireForceKind.CollectorGrowth, MinCollectorSize = minSize };
        }

        public static BillionaireMockForce CashBox()
        {
            return new BillionaireMockForce { Kind = BillionaireForceKind.CashBox };
        }

        /// <summary>
        /// Only tiers 1 to 4 pass; for every other kind, Tier stays 0.
        /// </summary>
        public static BillionaireMockForce BigWin(int tier)
        {
            if (tier < 1 || tier > 4)
                throw new ArgumentOutOfRangeException("tier", "tiers are 1 to 4 (4 = epic)");

            return new BillionaireMockForce { Kind = BillionaireForceKind.BigWin, Tier = tier };
        }

        public static BillionaireMockForce Scripted(BillionaireScriptedSpin script)
        {
            if (script == null)
                throw new ArgumentNullException("script");

            return new BillionaireMockForce { Kind = BillionaireForceKind.Script, Script = script };
        }

        /// <summary>
        /// Appends the parameter only for the two kinds that have one: BigWin with tier 3 prints
        /// BigWin(3), and FreeTrigger prints just FreeTrigger.
        /// </summary>
        public override string ToString()
        {
            string detail;
            if (Kind == BillionaireForceKind.BigWin)
                detail = "(" + Tier + ")";
            else if (Kind == BillionaireForceKind.CollectorGrowth)
                detail = "(" + MinCollectorSize + ")";
            else
                detail = "";

            return Kind + detail;
        }
    }
}
