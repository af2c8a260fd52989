namespace Clone.Core.Olympus;

/// <summary>
/// One reel column's absolute-step schedule.
/// </summary>
public sealed class ZeusColumnSchedule
{
    /// <summary>
    /// The reel column this schedule belongs to.
    /// </summary>
    public int Col { get; internal set; }

    /// <summary>The first movement step.</summary>
    public int StartStep { get; internal set; } = -1;

    /// <summary>The step the reel is commanded to its target on.</summary>
    public int ReelStopStep { get; internal set; } = -1;

    /// <summary>
    /// Where each visible symbol's clip ends.
    /// </summary>
    public int[] LandStep { get; } = { -1, -1, -1, -1, -1 };

    /// <summary>
    /// Where each symbol comes to rest.
    /// </summary>
    public int[] RestStep { get; } = { -1, -1, -1, -1, -1 };

    /// <summary>The step movement stops.</summary>
    public int DoneStep { get; internal set; } = -1;
}
