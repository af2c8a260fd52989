using System.Collections.Generic;
using System.Linq;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;

namespace Clone.Core.Olympus
{
    /// <summary>
    /// Up to three limit lines: the best possible payout as a multiplier, the per-play maximum win, and the biggest bet accepted.
    /// Each is shown when the room's oddsTable.caps carries it and drops out when it is absent or below 1.
    /// </summary>
    public sealed class OlympusCaps
    {
        /// <summary>The item separator, three spaces each side of the bullet.</summary>
        public const string Sep = "   •   ";

        public const string MultiplierFormat = "أقصى مكسب: {0} ضعف الرهان";
        public const string PayoutFormat = "أقصى مبلغ مكسب للدورة الواحدة: {0} ذهب";
        public const string BetFormat = "أكبر رهان: {0} ذهب";

        public OlympusCaps(long? maxMultiplier, long? maxPayoutRaw, long? maxBetRaw)
        {
            // Values below 1 are dropped here so a zero or negative cap never prints a line.
            MaxMultiplier = Usable(maxMultiplier);
            MaxPayoutRaw = Usable(maxPayoutRaw);
            MaxBetRaw = Usable(maxBetRaw);
        }

        /// <summary>maxMultiplier: an accepted best-win multiplier >= 1.</summary>
        public long? MaxMultiplier { get; private set; }

        /// <summary>maxPayoutRaw, an accepted raw per-play win ceiling >= 1.</summary>
        public long? MaxPayoutRaw { get; private set; }

        /// <summary>maxBetRaw, an accepted raw stake ceiling >= 1.</summary>
        public long? MaxBetRaw { get; private set; }

        /// <summary>True when any of the three lines would show.</summary>
        public bool Any => MaxMultiplier != null || MaxPayoutRaw != null || MaxBetRaw != null;

        /// <summary>The caps from an oddsTable object ({caps = {...}} among it), none when absent or malformed.</summary>
        public static OlympusCaps FromOddsTable(object? oddsTable)
        {
            // Every malformed shape returns the shared None, which shows nothing.
            var t = oddsTable as JsonObject;
            if (t == null || !t.TryGet("caps", out var c))
            {
                return None;
            }

            if (!(c is JsonObject caps))
            {
                return None;
            }

            return new OlympusCaps(Whole(caps, "maxMultiplier"), Whole(caps, "maxPayoutRaw"), Whole(caps, "maxBetRaw"));
        }

        /// <summary>The oddsTable of the gameMode 2101 row among the room rows, none when no such row exists.</summary>
        public static OlympusCaps FromRoomRows(object? roomInfoConfigs)
        {
            if (!(roomInfoConfigs is IEnumerable<object> rows))
            {
                return None;
            }

            foreach (var t in rows)
            {
                if (!(t is JsonObject jsonObject))
                {
                    continue;
                }
                // Only a long gameMode matches; the first matching row is used and later ones are
                // ignored.
                if (jsonObject.TryGet("gameMode", out var mode) && mode is long && (long)mode == 2101L)
                {
                    // A missing oddsTable passes null through, yielding None.
                    jsonObject.TryGet("oddsTable", out var oddsTable);
                    return FromOddsTable(oddsTable);
                }
            }
            return None;
        }

        /// <summary>The caps from a gameLogin reply's Data (its roomInfoConfigs), none when absent or malformed.</summary>
        public static OlympusCaps FromGameLogin(JsonObject data) =>
            data != null && data.TryGet("roomInfoConfigs", out var rooms) ? FromRoomRows(rooms) : None;

        /// <summary>The lines that show, in order: multiplier, payout, bet.</summary>
        public IList<string> Parts(long goldScale)
        {
            var parts = new List<string>();
            if (MaxMultiplier != null)
            {
                parts.Add(string.Format(MultiplierFormat, NumberUtil.GetCommaString(MaxMultiplier.Value)));
            }

            var payout = Shown(MaxPayoutRaw, goldScale);
            if (payout != null)
            {
                parts.Add(string.Format(PayoutFormat, payout));
            }

            var bet = Shown(MaxBetRaw, goldScale);
            if (bet != null)
            {
                parts.Add(string.Format(BetFormat, bet));
            }

            return parts;
        }

        /// <summary>The shown lines joined by Sep, null when none shows.</summary>
        public string? Line(long goldScale)
        {
            var parts = Parts(goldScale);
            return parts.Count == 0 ? null : string.Join(Sep, parts);
        }

        private static long? Usable(long? v) => v != null && v.Value >= 1L ? v : (long?)null;

        private static long? Whole(JsonObject o, string key)
        {
            // Only long values count; doubles or strings read as absent.
            return o.TryGet(key, out var v) && v is long ? (long?)(long)v : null;
        }

        /// <summary>
        /// Drops the line when goldScale is below 1 or when raw times goldScale would overflow a
        /// long.
        /// </summary>
        private static string? Shown(long? raw, long goldScale) =>
            raw == null || goldScale < 1L || raw.Value > long.MaxValue / goldScale ? null : NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(raw.Value, goldScale));

        /// <summary>
        /// Shared and never changed, since the setters are private and only the constructor assigns
        /// them.
        /// </summary>
        public static readonly OlympusCaps None = new OlympusCaps(null, null, null);
    }
}
