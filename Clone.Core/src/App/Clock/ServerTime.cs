using System;
using System.Globalization;

namespace Clone.Core.App.Clock
{
    /// <summary>
    /// Derived readings over the clock.
    /// </summary>
    public static partial class ServerTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The clock reading floored to whole seconds.
        /// </summary>
        public static long FloorSeconds(this IServerClock clock)
        {
            // Math.Floor goes toward negative infinity: -0.5 gives -1.
            return (long)Math.Floor(clock.Now);
        }

        /// <summary>GetCurrentServerTimeStamp: server time shifted to a zone.</summary>
        public static double StampInZone(this IServerClock clock, double timeZoneHours)
        {
            // The zone is given in hours: +3 adds 10800 seconds.
            return clock.Now + timeZoneHours * 3600.0;
        }

        /// <summary>
        /// GetCurrentServerTime: the zone-shifted reading as a wall-clock
        /// DateTime.
        /// </summary>
        public static DateTime ZoneDateTime(this IServerClock clock, double timeZoneHours)
        {
            // The reading already carries the zone offset, so the result shows that zone's
            // wall-clock time.
            return UtcDateTimeOfUnixSeconds(clock.StampInZone(timeZoneHours));
        }

        /// <summary>UIHallView.UpdateClockTime: HH:mm in the zone.</summary>
        public static string LobbyClockText(this IServerClock clock, double timeZoneHours)
        {
            return clock.ZoneDateTime(timeZoneHours).ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>GetServerTimeStr(TimeZoneDayStartUTC): "yyyy/MM/dd HH:mm".</summary>
        public static string UtcDayStartText(this IServerClock clock)
        {
            // .Date cuts to midnight UTC, so the text always ends in "00:00".
            var start = clock.UtcDateTime().Date;
            return start.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
        }

        public static DateTime UtcDateTime(this IServerClock clock)
        {
            return UtcDateTimeOfUnixSeconds(clock.Now);
        }
    }
}
