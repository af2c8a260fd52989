/*
 * Decides whether time spent away is long enough to probe the connection on resume.
 */
namespace Clone.Core.Net.CmdIO
{
    /// <summary>Thresholds for the background-resume probe gate (NetIoMgr.lua
    /// ResumeProbe/Pause).</summary>
    public static class ResumeProbeRules
    {
        /// <summary>NetIoMgr.THROTTLE_RESUME_MIN_AWAY_SEC.</summary>
        public const double MinAwaySeconds = 10.0;
        /// <summary>NetIoMgr.THROTTLE_RESUME_GRACE_SEC.</summary>
        public const double GraceSeconds = 8.0;

        public static bool ShouldProbe(double awaySeconds)
        {
            // An away time of 12.5 returns true and 9.9 returns false. NaN and infinity also
            // return false, because a comparison with NaN is false and infinity is ruled out
            // explicitly.
            return awaySeconds >= MinAwaySeconds && !double.IsInfinity(awaySeconds) && !double.IsNaN(awaySeconds);
        }
    }
}
