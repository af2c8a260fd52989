using System;
using System.Globalization;
using Clone.Core.App.Backend;

namespace Clone.Core.App.Clock
{
    /// <summary>
    /// Glue between <see cref="ServerClock"/> and the callers that already
    /// parse these replies: SignIn (which folds the clock reading into its
    /// reply), ServerIdlePing and the game-login timestamp. Nothing here
    /// replaces those parsers; they hand the number over.
    /// </summary>
    public static class ServerClockSync
    {
        /// <summary>system.GetTime, "server/" + MsgDefine.CGetSystemTime.</summary>
        public const string SystemTimePath = "server/getSystemTime.do";

        /// <summary>The reply's timestamp, in seconds; null when absent.</summary>
        public static double? TimestampOf(ServerReply reply)
        {
            object raw;
            if (reply == null || reply.Data == null || !reply.Data.TryGet("timestamp", out raw) || raw == null)
            {
                return null;
            }

            // Only boxed long and double count; an int or any other type falls through and yields
            // null unless it is a string.
            if (raw is long) return (long)raw;
            if (raw is double) return (double)raw;

            double parsed;
            var s = raw as string;
            // Strings are trimmed and parsed in invariant culture, so "1.7e9" is accepted.
            if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                return parsed;
            }
            return null;
        }

        /// <summary>The reply's timeZone; null when absent or not a whole hour.</summary>
        public static int? TimeZoneOf(ServerReply reply)
        {
            object raw;
            if (reply == null || reply.Data == null || !reply.Data.TryGet("timeZone", out raw) || raw == null)
            {
                return null;
            }

            double value;
            if (raw is long) value = (long)raw;
            else if (raw is double) value = (double)raw;
            else return null;

            // Whole hours from -14 to 14 only: 5.5 is rejected, and so is NaN, since NaN never
            // equals its floor.
            if (value != Math.Floor(value) || value < -14 || value > 14)
            {
                return null;
            }
            return (int)value;
        }

        /// <summary>
        /// The sign-in step: adopt the clock reading the game server returned
        /// in the same reply, so sign-in costs no extra request.
        /// </summary>
        /// <returns>False when the reply carried no timestamp to adopt.</returns>
        public static bool ApplyGameLogin(ServerClock clock, ServerReply gameLogin)
        {
            if (gameLogin == null || !gameLogin.Success)
            {
                // A failed reply leaves the clock untouched and reports its current state.
                return clock.IsSynced;
            }

            // A successful reply without a timestamp unsyncs the clock, and the method returns
            // false.
            clock.SetServerTime(TimestampOf(gameLogin));
            return clock.IsSynced;
        }

        /// <summary>
        /// The standalone pull of the system time.
        /// </summary>
        public static bool ApplySystemTime(ServerClock clock, ServerReply reply, double sendRealTime)
        {
            if (reply == null || !reply.Success || reply.Data == null)
            {
                return false;
            }

            // sendRealTime must be clock.RealTime read when the request went out. A reply with no
            // timestamp still returns true, synced on the local clock.
            clock.ApplySystemTimeReply(TimestampOf(reply), sendRealTime);
            return true;
        }
    }
}
