/*
 * Names why a connection stopped, each reason pinned to an explicit number.
 */
namespace Clone.Core.Net.Live
{
    /// <summary>Why a connection stopped.</summary>
    public enum NetIoStopReason
    {
        /// <summary>
        /// Zero, so a default-initialized value reads as None.
        /// </summary>
        None = 0,
        Host = 1,
        NetworkTestTimeout = 2,
        SocketFault = 3,
        CenterWatchdog = 4,
        Retry = 5,
        BadFrame = 6
    }
}
