using System;
using System.Diagnostics;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// A clock for elapsed waits, keep-alive schedules and timeouts. A wall clock loses all three to NTP, a daylight
    /// change or a suspend, so these readings come from a clock that only moves forward. A test swaps it for a
    /// scripted one instead of sleeping.
    /// </summary>
    public interface INetClock
    {
        /// <summary>Seconds on a clock that only ever moves forward.</summary>
        double Now { get; }
    }

    /// <summary>
    /// .NET's monotonic clock, in seconds since this instance was created, read from a <see cref="Stopwatch"/>.
    /// </summary>
    public sealed class RealtimeNetClock : INetClock
    {
        /// <summary>
        /// The stopwatch starts at construction, so each instance reads close to 0 when created.
        /// Readings from different instances cannot be compared.
        /// </summary>
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public double Now { get { return _watch.Elapsed.TotalSeconds; } }
    }

    /// <summary>
    /// A clock a test advances by hand, so the keep-alive cadence and the timeouts are exercised without real waits.
    /// </summary>
    public sealed class ManualNetClock : INetClock
    {
        private double _now;

        public ManualNetClock(double start = 0) { _now = start; }

        public double Now { get { return _now; } }

        /// <summary>Moves the clock forward and nowhere else: a negative step is refused, because a clock that can go back is the monotonic contract lost.</summary>
        public void Advance(double seconds)
        {
            // NaN is tested on its own because NaN < 0 is false, and a NaN step would otherwise
            // pass and make Now NaN for good.
            if (double.IsNaN(seconds) || seconds < 0) { throw new ArgumentOutOfRangeException("seconds", "a clock only moves forward"); }
            _now += seconds;
        }
    }
}
