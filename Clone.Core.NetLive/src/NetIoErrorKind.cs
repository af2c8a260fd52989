namespace Clone.Core.Net.Live
{
    /// <summary>What kind of failure a connection reported.</summary>
    public enum NetIoErrorKind
    {
        SocketClosed = 0,
        NoValidRoom = 1,
        NoCenterRes = 2,
        SocketError = 3,
        /// <summary>
        /// The server answered but refused; only this kind is reported to the plug as a rejection.
        /// </summary>
        ServerRejected = 4,
        BadFrame = 5,
        TlsRejected = 6,
        PlaintextRefused = 7
    }
}
