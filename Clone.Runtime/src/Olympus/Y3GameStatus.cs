/*
 * Spin states, from idle and starting through running to a normal or fast stop.
 */
namespace Clone.Runtime.Olympus
{
    public enum Y3GameStatus
    {
        Idle = 0,
        Starting = 1,
        Running = 2,
        Stopping = 3,
        FastStopping = 4,
    }
}
