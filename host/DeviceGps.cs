// Stand-in for the device's GPS (the engine player's part): the host installs it as
// UIUploadInternetCafeGPSWindow.LocationProvider. It reports the fix the player set with
// "location LAT LON ALT"; until one is set it reports no fix (ret not 0).
using System;
using Clone.Runtime.Windows;

namespace Clone.Host
{
    public sealed class DeviceGps
    {
        GpsInfo mFix = new GpsInfo { ret = -1 };

        /// <summary>The fix reported from now on.</summary>
        public void Set(double latitude, double longitude, double altitude)
        {
            mFix = new GpsInfo { ret = 0, latitude = latitude, longitude = longitude, altitude = altitude };
        }

        /// <summary>Answers a location request with the current fix.</summary>
        public void Report(Action<GpsInfo> reply)
        {
            reply(mFix);
        }
    }
}
