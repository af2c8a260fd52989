namespace Clone.Core.App.SpinText;

/// <summary>
/// Scroll geometry of the feed strip.
/// </summary>
public static class SpinTextScroll
{
    /// <summary>Half the sum of the text width and the viewport width.</summary>
    public static double HalfSpan(double textWidth, double viewPortWidth) => (textWidth + viewPortWidth) / 2.0;

    /// <summary>Travel time in seconds. A zero speed is treated as 1 rather than dividing by zero.</summary>
    public static double Duration(double halfSpan, double speed) => halfSpan / (speed == 0.0 ? 1.0 : speed);

    /// <summary>Travel time plus a one-second pause.</summary>
    public static double TotalWait(double duration) => duration + 1.0;
}
