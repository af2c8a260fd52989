/*
 * The server's view of one client connection: timed pushes, the current time and the user id.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.CmdIO
{
    public interface IMockServerLink
    {
        /// <summary>
        /// The delay is in seconds; the default of 0 means no added delay.
        /// </summary>
        void Push(NetMsg msg, double delaySeconds = 0d);

        double Now { get; }

        int UserId { get; }
    }
}
