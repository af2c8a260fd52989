namespace Clone.Core.Net.Live
{
    /// <summary>The time source a connection reads, in seconds.</summary>
    public interface INetClock
    {
        /// <summary>
        /// Elapsed time in seconds; a connection reads it for its timing.
        /// </summary>
        double Now { get; }
    }
}
