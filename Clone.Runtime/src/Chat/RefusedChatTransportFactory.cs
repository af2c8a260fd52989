/*
 * Creates chat transports that never connect. Open only marks the transport as opened, Send always
 * fails and IsAvailable is always false. The first Update after Open raises onError with
 * ConnectionRefused exactly once, and onOpen and onRecv are never invoked.
 */
using System;
using System.Net.Sockets;
using Clone.Core.Chat.Client;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Stand-in for a refused TCP opener: every opened transport reports
    /// SocketError.ConnectionRefused once on its next Update.
    /// </summary>
    public sealed class RefusedChatTransportFactory : IChatTransportFactory
    {
        public IChatTransport Create(string host, int port, string name)
        {
            return new RefusedChatTransport();
        }

        sealed class RefusedChatTransport : IChatTransport
        {
            bool mOpened;
            /// <summary>
            /// Once set, this stays set. Close does not clear it, so opening the same transport
            /// again never reports a second error.
            /// </summary>
            bool mReported;

            public Action onOpen { get; set; }
            public Action onClose { get; set; }
            public Action<int> onError { get; set; }
            public Action<byte[]> onRecv { get; set; }

            public void Open()
            {
                mOpened = true;
            }

            public bool Send(byte[] data)
            {
                return false;
            }

            public void Close()
            {
                mOpened = false;
            }

            public bool IsAvailable()
            {
                return false;
            }

            public bool IsDepraved()
            {
                return false;
            }

            /// <summary>The node's Update tick reports the refusal once.</summary>
            public void Update()
            {
                // Before Open, or after the single report, Update does nothing.
                if (!mOpened || mReported) return;
                mReported = true;
                onError?.Invoke((int)SocketError.ConnectionRefused);
            }
        }
    }
}
