using System;

namespace Clone.Core.App.Clock
{
    public static partial class ServerTime
    {
        /// <summary>A Unix time in seconds as a UTC DateTime.</summary>
        public static DateTime UtcDateTimeOfUnixSeconds(double seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
