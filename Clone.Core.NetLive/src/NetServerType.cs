namespace Clone.Core.Net.Live
{
    /// <summary>Which server a connection talks to.</summary>
    public enum NetServerType
    {
        Center = 0,
        /// <summary>
        /// The game server, reached through the center server.
        /// </summary>
        Game = 1
    }
}
