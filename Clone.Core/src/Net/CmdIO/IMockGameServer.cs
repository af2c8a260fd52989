/*
 * The behaviour a mock game server provides: its request message map, a callback when a link
 * opens, and a handler for each request.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.CmdIO
{
    public interface IMockGameServer
    {
        IMsgClassMap Requests { get; }

        void OnOpen(IMockServerLink link);

        void OnRequest(NetMsg request, IMockServerLink link);
    }
}
