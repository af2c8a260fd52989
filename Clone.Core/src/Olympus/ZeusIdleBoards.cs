using System;

namespace Clone.Core.Olympus;

/// <summary>
/// The 20 fixed boards the idle picker draws from.
/// </summary>
public static class ZeusIdleBoards
{
    /// <summary>
    /// Twenty fixed boards, indexed 0-19.
    /// </summary>
    public const int Count = 20;

    /// <summary>Board 19, the fallback for a draw past the end.</summary>
    public const int GroundTruthPreset = 19;

    // The symbol-id arrays; index = col * 5 + row, 0 = scatter.
    private static readonly int[][] Presets =
    {
        new[] { 9, 9, 8, 8, 10, 4, 4, 8, 8, 3, 10, 10, 6, 6, 7, 11, 11, 10, 10, 4, 11, 11, 6, 6, 9, 9, 9, 8, 8, 11 },
        new[] { 6, 6, 3, 3, 5, 10, 10, 8, 8, 7, 10, 10, 9, 9, 11, 6, 6, 7, 7, 5, 7, 7, 11, 11, 5, 8, 8, 10, 10, 5 },
        new[] { 9, 9, 3, 3, 4, 8, 8, 8, 8, 9, 3, 3, 11, 11, 6, 4, 4, 9, 9, 4, 6, 6, 8, 8, 6, 10, 10, 6, 6, 6 },
        new[] { 9, 9, 3, 3, 4, 7, 7, 4, 4, 10, 8, 8, 3, 3, 4, 3, 3, 7, 7, 10, 4, 4, 7, 7, 9, 9, 9, 5, 5, 11 },
        new[] { 3, 3, 9, 9, 10, 5, 5, 6, 6, 11, 4, 4, 6, 6, 3, 10, 10, 9, 9, 7, 8, 8, 4, 4, 7, 8, 8, 7, 7, 5 },
        new[] { 8, 8, 9, 9, 7, 8, 8, 6, 6, 9, 9, 9, 11, 11, 10, 4, 4, 10, 10, 9, 6, 6, 7, 7, 8, 6, 6, 10, 10, 7 },
        new[] { 4, 4, 8, 8, 9, 8, 8, 11, 11, 3, 3, 3, 11, 11, 3, 3, 3, 5, 5, 4, 5, 5, 10, 10, 6, 8, 8, 9, 9, 8 },
        new[] { 9, 5, 5, 10, 10, 9, 11, 11, 10, 10, 4, 5, 5, 10, 10, 5, 5, 5, 11, 11, 9, 8, 8, 3, 3, 10, 6, 6, 3, 3 },
        new[] { 7, 9, 9, 7, 7, 7, 5, 5, 7, 7, 5, 4, 4, 5, 5, 7, 3, 3, 11, 11, 11, 10, 10, 11, 11, 11, 6, 6, 8, 8 },
        new[] { 9, 6, 6, 10, 10, 8, 11, 11, 3, 3, 3, 11, 11, 9, 9, 8, 5, 5, 6, 6, 6, 9, 9, 8, 8, 9, 4, 4, 5, 5 },
        new[] { 9, 6, 6, 4, 4, 11, 7, 7, 9, 9, 8, 3, 3, 7, 7, 4, 7, 7, 8, 8, 11, 11, 11, 9, 9, 4, 6, 6, 8, 8 },
        new[] { 9, 8, 8, 11, 11, 11, 4, 4, 8, 8, 9, 10, 10, 5, 5, 8, 10, 10, 3, 3, 5, 4, 4, 6, 6, 11, 9, 9, 6, 6 },
        new[] { 4, 6, 6, 5, 5, 7, 7, 7, 8, 8, 9, 6, 6, 3, 3, 9, 8, 8, 4, 4, 10, 6, 6, 3, 3, 4, 7, 7, 11, 11 },
        new[] { 6, 10, 10, 7, 7, 11, 5, 5, 6, 6, 8, 8, 8, 11, 11, 11, 3, 3, 10, 10, 8, 10, 10, 9, 9, 3, 8, 8, 7, 7 },
        new[] { 6, 6, 3, 10, 10, 5, 5, 4, 3, 3, 7, 7, 3, 10, 10, 6, 6, 7, 5, 5, 6, 6, 7, 5, 5, 4, 4, 8, 7, 7 },
        new[] { 10, 10, 7, 3, 3, 3, 3, 8, 4, 4, 7, 7, 11, 8, 8, 5, 5, 4, 6, 6, 5, 5, 11, 4, 4, 3, 3, 11, 4, 4 },
        new[] { 4, 4, 8, 3, 3, 6, 6, 7, 9, 9, 11, 11, 7, 9, 9, 9, 9, 5, 3, 3, 6, 6, 9, 10, 10, 11, 11, 5, 8, 8 },
        new[] { 5, 5, 3, 11, 11, 5, 5, 6, 10, 10, 6, 6, 7, 7, 7, 7, 7, 7, 4, 4, 8, 8, 5, 4, 4, 5, 5, 4, 11, 11 },
        new[] { 4, 4, 6, 10, 10, 4, 4, 10, 10, 10, 11, 11, 8, 6, 6, 8, 8, 3, 4, 4, 11, 11, 5, 7, 7, 9, 9, 6, 10, 10 },
        new[] { 7, 7, 8, 8, 8, 10, 10, 4, 3, 3, 9, 9, 10, 8, 8, 7, 7, 6, 4, 4, 10, 10, 11, 8, 8, 10, 10, 3, 9, 9 },
    };

    /// <summary>
    /// Builds one picker board.
    /// </summary>
    /// <remarks>
    /// Multipliers are deliberately absent.
    /// </remarks>
    public static ZeusBoard Get(int index)
    {
        // Only indexes 0-19 are accepted; PickIndex supplies the clamping.
        if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException(nameof(index));
        // No multipliers are passed, so every cell reads as unset.
        return new ZeusBoard(Presets[index]);
    }

    /// <summary>
    /// The client's pick, for a draw already converted to a double.
    /// </summary>
    /// <remarks>
    /// A draw past the end falls back to preset 19, a negative one to preset 0.
    /// </remarks>
    public static int PickIndex(double uniform01)
    {
        // The draw scales to 0-19: 0.37 gives 7; exactly 1.0 gives 20 and falls back to 19.
        var index = (int)(uniform01 * Count);
        if (index < 0) return 0;
        return index < Count ? index : GroundTruthPreset;
    }
}
