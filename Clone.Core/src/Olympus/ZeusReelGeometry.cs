using System;

namespace Clone.Core.Olympus;

/// <summary>
/// Where a Zeus reel slot sits on screen, in view-local units with +y up.
/// </summary>
public sealed class ZeusReelGeometry
{
    /// <summary>
    /// The natural spacing used by Zeus.
    /// </summary>
    public const double ZeusIconSpace = 101.0;

    /// <summary>The icon spacing this geometry was built for, in px.</summary>
    public double IconSpace { get; }

    /// <summary>The spawn baseline: the wire row 0 centre is one spacing above it.</summary>
    public double IconMinY => -303.5;

    /// <summary>Where the thunder identity becomes a symbol.</summary>
    public double ThunderY => IconSpace * 1.5;

    /// <summary>The normalised bounce travel speed; travel is `iconSpace * 0.3`.</summary>
    public double BoundSpeed => IconSpace * 0.3 / 10;

    /// <summary>The early switch, four spacings up.</summary>
    public double ThunderEarlyY => IconSpace * 4;

    /// <summary>The normalised bounce depth.</summary>
    public double BounceDepth => IconSpace * 0.3;

    public ZeusReelGeometry(double iconSpace)
    {
        // NaN and zero or negative spacings are rejected.
        if (double.IsNaN(iconSpace) || iconSpace <= 0) throw new ArgumentOutOfRangeException(nameof(iconSpace),
            "an icon spacing is above 0");
        IconSpace = iconSpace;
    }

    /// <summary>
    /// Resting position of a reel slot.
    /// </summary>
    public double RestY(int slot) => IconMinY + IconSpace * (slot + 1);

    /// <summary>
    /// Where a bounced symbol starts its second segment: 30% of a spacing below its own rest.
    /// </summary>
    public double BoundY(int slot) => RestY(slot) - IconSpace * 0.3;

    /// <summary>
    /// Where a spinning slot is placed while it is still being filled with synthetic symbols, off
    /// the top of the window.
    /// </summary>
    public double FillDownSpawnY(int slot) => IconMinY + IconSpace * (slot + 5 + 1);

    /// <summary>
    /// The geometry at the level's natural pitch.
    /// </summary>
    public static readonly ZeusReelGeometry Zeus = new(ZeusIconSpace);
}
