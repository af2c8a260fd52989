namespace Clone.Core.Net.Live
{
    /// <summary>Whether a connection may run without TLS.</summary>
    public static class PlaintextPolicy
    {
        /// <summary>
        /// A constant: code testing it is decided at compile time, so plaintext is never allowed.
        /// </summary>
        public const bool Possible = false;
    }
}
