using System;
using System.Diagnostics;

namespace Clone.Core.App.Clock
{
    /// <summary>
    /// The single source of packet time and zone time.
    /// </summary>
    public sealed class ServerClock : IServerClock
    {
        /// <summary>Resync interval, a 600 second period.</summary>
        public const double ResyncSeconds = 600.0;

        /// <summary>
        /// Must be monotonic: Now and the resync check use only differences of it.
        /// </summary>
        private readonly Func<double> mReal;
        private readonly Func<double> mLocalUnixSeconds;

        // Reads, resets and the resync check may arrive on different threads.
        private readonly object mLock = new object();
        private bool mSynced;

        // Both snapshots change together in SetServerTime.
        private double mLastServerTime;
        private double mLastLocalTime;
        private double mSyncStart;

        /// <param name="realtimeSeconds">A stopwatch; the clock's monotonic axis.</param>
        /// <param name="localUnixSeconds">A local UTC clock; the unsynced reading.</param>
        public ServerClock(Func<double> realtimeSeconds = null, Func<double> localUnixSeconds = null)
        {
            if (realtimeSeconds == null)
            {
                var watch = Stopwatch.StartNew();
                realtimeSeconds = () => watch.Elapsed.TotalSeconds;
            }
            this.mReal = realtimeSeconds;
            this.mLocalUnixSeconds = localUnixSeconds ?? PcUnixSecondsOfUtcNow;
        }

        public static double PcUnixSecondsOfUtcNow()
        {
            // Convert.ToInt64 rounds to whole seconds, so the unsynced reading never has a
            // fraction.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        public bool IsSynced
        {
            get { lock (mLock) { return mSynced; } }
        }

        public double Now
        {
            get
            {
                lock (mLock)
                {
                    if (mSynced)
                    {
                        // Server time at the last sync plus real time elapsed since. Synced at
                        // 1000 with mReal 5, a reading at mReal 65 gives 1060.
                        return mLastServerTime + (mReal() - mLastLocalTime);
                    }
                }
                // Read outside the lock; while unsynced the local clock is the answer.
                return mLocalUnixSeconds();
            }
        }

        public double RealTime
        {
            get { return mReal(); }
        }

        public void SetServerTime(double? timestamp)
        {
            lock (mLock)
            {
                // A null timestamp unsyncs the clock, and Now falls back to the local clock.
                mSynced = timestamp != null;
                mLastServerTime = timestamp ?? 0.0;
                // Taken inside the lock so the server and local snapshots always belong to the
                // same moment.
                mLastLocalTime = mReal();
                mSyncStart = mSynced ? mLastServerTime : 0.0;
            }
        }

        /// <summary>
        /// The RoundTrip midpoint correction: the server stamped its reply
        /// mid-trip, so the local mark is the send time plus half the trip.
        /// </summary>
        public void ApplySystemTimeReply(double? timestamp, double sendRealTime)
        {
            // With no timestamp, the local clock reading is adopted, and the clock still counts as
            // synced.
            var value = timestamp != null
                ? timestamp.Value + (mReal() - sendRealTime) * 0.5
                : mLocalUnixSeconds();
            SetServerTime(value);
        }

        /// <summary>True once per <see cref="ResyncSeconds"/> while synced.</summary>
        public bool TakeResyncDue()
        {
            lock (mLock)
            {
                if (!mSynced)
                {
                    return false;
                }

                var now = mLastServerTime + (mReal() - mLastLocalTime);
                // The interval is strictly greater, so this fires only once more than 600 s has
                // passed. SetServerTime restarts the period.
                if (now - mSyncStart <= ResyncSeconds)
                {
                    return false;
                }
                mSyncStart = now;
                return true;
            }
        }
    }
}
