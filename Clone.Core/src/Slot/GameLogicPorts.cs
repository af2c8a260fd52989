using System;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;

namespace Clone.Core.Slot
{
    /// <summary>The balance and bet thresholds of the rank pops.</summary>
    public sealed class BGamePopInfo
    {
        public long Pop1Min { get; set; }

        public long Pop2Max { get; set; }

        public double Pop3MinBet { get; set; }

        public long Pop3Min { get; set; }
    }

    /// <summary>
    /// The one-shot window checks on entering a spin scene.
    /// </summary>
    public static class RankPopRule
    {
        public const int DayLucky = 1;

        public const int GoldRank = 5;

        public const int CZ = 7;

        public const int TexasHoldEmGameId = 2700;

        /// <summary>
        /// Ids 1 to 999 are fun games; 0 and negatives are not.
        /// </summary>
        public static bool IsAGameFun(int gameId) => gameId < 1000 && gameId > 0;

        /// <summary>Which stamp a pop blocks on.</summary>
        public enum Stamp
        {
            None,
            Day,
            Day24h
        }

        /// <summary>
        /// The one pop this instant warrants: the CZ pop at a balance at or above Pop1Min unless already popped today,
        /// the lucky pop below Pop2Max unless popped within 24 hours, else none. Fun games and the poker room get none.
        /// </summary>
        public static (int PopType, Stamp Stamp) EntryPop(int gameId, long jq, BGamePopInfo? ctrl, bool poppedToday, bool popped24hToday)
        {
            // These rooms never pop, whatever the balance.
            if (IsAGameFun(gameId) || gameId == TexasHoldEmGameId)
            {
                return (0, Stamp.None);
            }

            if (ctrl == null)
            {
                return (0, Stamp.None);
            }

            // The CZ check comes first, so at a balance in both ranges only CZ is considered.
            if (jq >= ctrl.Pop1Min)
            {
                return poppedToday ? (0, Stamp.None) : (CZ, Stamp.Day);
            }

            if (jq < ctrl.Pop2Max)
            {
                return popped24hToday ? (0, Stamp.None) : (DayLucky, Stamp.Day24h);
            }

            return (0, Stamp.None);
        }

        /// <summary>This round's stake at the bet floor and the win reaching Pop3Min.</summary>
        public static bool JackpotPops(double bet, long winJQ, BGamePopInfo? ctrl) =>
            ctrl != null && bet >= ctrl.Pop3MinBet && winJQ >= ctrl.Pop3Min;

        /// <summary>
        /// Both timestamps shifted into the server zone, then a calendar-day compare.
        /// </summary>
        public static bool IsServerDateTimeToday(double ts, double now, int timeZoneHours)
        {
            // now is shifted before conversion while ts is shifted after; both land on the server
            // wall clock, and the result is compared as a UTC calendar date.
            var n = DateTimeOffset.FromUnixTimeMilliseconds((long)Math.Floor((now + timeZoneHours * 3600d) * 1000d)).UtcDateTime;
            var t = DateTimeOffset.FromUnixTimeMilliseconds((long)Math.Floor(ts * 1000d)).UtcDateTime.AddHours(timeZoneHours);
            return t.Year == n.Year && t.Month == n.Month && t.Day == n.Day;
        }

        /// <summary>
        /// The stamps are stored as a float, so the daily comparison sees float precision.
        /// </summary>
        public static double StoredStamp(double now) => (float)now;
    }

    /// <summary>
    /// The once-a-day tip for the spin speed.
    /// </summary>
    public static class SlotSpeedTip
    {
        /// <summary>The cache key of the last time the speed tip showed, 0 means never.</summary>
        public const string SaveDayTipsCacheKey = "SaveDayTips";

        /// <summary>Show the tip when nothing has been shown yet, or when the last show falls outside the current server day.</summary>
        public static bool ShouldShow(long lastShowTime, long now, int timeZoneHours)
        {
            // A zero stamp is the never-shown marker.
            if (lastShowTime == 0L)
            {
                return true;
            }

            var start = ServerDayStart(now, timeZoneHours);
            var end = ServerDayEnd(now, timeZoneHours);
            // Inclusive bounds: a last show exactly at the next midnight still counts as today.
            return lastShowTime < start || lastShowTime > end;
        }

        /// <summary>Midnight of ts's day in the server zone.</summary>
        public static long ServerDayStart(long ts, int timeZoneHours)
        {
            var seconds = SecondsOfDay(ts, timeZoneHours);
            return ts - seconds;
        }

        /// <summary>The next midnight after ts in the server zone.</summary>
        public static long ServerDayEnd(long ts, int timeZoneHours)
        {
            var seconds = SecondsOfDay(ts, timeZoneHours);
            // E.g. zone 0 and ts at 3600 past midnight gives ts + 82800.
            return ts + (86400 - seconds);
        }

        private static long SecondsOfDay(long ts, int timeZoneHours)
        {
            // A negative remainder is moved into 0..86399.
            var seconds = (ts + timeZoneHours * 3600L) % 86400L;
            if (seconds < 0)
            {
                seconds += 86400;
            }

            return seconds;
        }
    }
}
