/*
 * Builds the chat data layer around one host and transport factory, filling in a default random
 * source, millisecond clock and server clock when none are passed. The chat data centers and the
 * socket manager are created in a fixed order, each given this context, and chat data is started
 * last. Tick forwards frame time only to the socket manager. The static Current is never set by
 * the constructor, so callers assign it themselves.
 */
using System;
using Clone.Core.App.Clock;
using Clone.Core.Chat.Client;
using Clone.Core.Chat.Data;

namespace Clone.Core.Chat
{
    /// <summary>Root of the chat data layer: host, transport, clock and the chat data centers.</summary>
    public sealed class ChatContext
    {
        public readonly IChatHost Host;
        public readonly IChatTransportFactory TransportFactory;
        public readonly Random Rng;
        public readonly Func<long> NowMs;
        public readonly IServerClock ServerClock;
        public readonly ChatRedDots RedDots;
        public readonly DataCenterPlayerBasicInfo Players;
        public readonly DataCenterFriend Friends;
        public readonly ChatWindowData ChatData;
        public readonly SocketClientMgr Socket;
        public readonly DataChatLock ChatLock;

        public Action<string> onWireSent;
        public Action<string> onWireRecv;
        public int sellMinLimit;
        public Action<string> onDispatched;

        public static ChatContext Current { get; set; }

        public ChatContext(IChatHost host, IChatTransportFactory transportFactory, Random rng = null, Func<long> nowMs = null, IServerClock serverClock = null)
        {
            Host = host;
            TransportFactory = transportFactory;
            Rng = rng ?? new Random();
            NowMs = nowMs ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Func<long> clockNowMs = NowMs;
            // The lambda captures the local copy of NowMs and turns it into seconds for the
            // default server clock, so 1500 ms reads as 1.5.
            ServerClock = serverClock ?? new Clone.Core.App.Clock.ServerClock(null, () => clockNowMs() / 1000d);

            RedDots = new ChatRedDots();
            // Each data center gets this context while construction is still running, so fields
            // assigned further down (Socket, ChatLock and so on) are still null at that moment.
            Players = new DataCenterPlayerBasicInfo(this);
            Friends = new DataCenterFriend(this);
            ChatData = new ChatWindowData(this);
            Socket = new SocketClientMgr(this);
            ChatLock = new DataChatLock(this);
            // Start runs only after every data center and the socket manager are assigned.
            ChatData.Start();
        }

        public void Tick(double realDeltaSeconds)
        {
            Socket.Tick(realDeltaSeconds);
        }
    }
}
