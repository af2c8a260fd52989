/*
 * Symbol ids, orb colours, tumble delays, reel phases and reel event kinds for the Olympus slot.
 * The symbol ids are ints so they can index arrays sized by ItemCount, and the delays are doubles
 * shared by the tumble and reel code.
 */
namespace Clone.Core.Olympus
{
  /// <summary>
  /// Id 1 is the wild, which pays on its own nowhere. Pay symbols run 3 to 11 inclusive, nine in all, and ItemCount 12 covers ids 0
  /// to 11.
  /// </summary>
  public static class ZeusSymbol
  {
    /// <summary>
    /// Empty is -1, outside 0 to 11, so it can mark a cleared cell without clashing with a real
    /// symbol or array index.
    /// </summary>
    public const int Empty   = -1;
    public const int Scatter = 0;
    public const int Wild    = 1;
    public const int Bonus   = 2;
    public const int Crown  = 3;
    public const int Sand   = 4;
    public const int Ring   = 5;
    public const int Trophy = 6;
    public const int StoneRed    = 7;
    public const int StonePurple = 8;
    public const int StoneYellow = 9;
    public const int StoneGreen  = 10;
    public const int StoneBlue   = 11;
    public const int ItemCount   = 12;
    public const int FirstPaySymbol = 3;
    public const int LastPaySymbol  = 11;
  }

  public enum ZeusOrbColor
  {
    None,
    Red,
    Purple,
    Blue,
    Green,
  }

  public static class ZeusTumbleTiming
  {
    /// <summary>
    /// The delays share one time unit. For example, run back to back, FramesOffToExplosion and
    /// ExplosionToRefill make 0.3 + 0.6 = 0.9 from frames off to refill.
    /// </summary>
    public const double WinShowToNextRequest    = 1.5;
    public const double FramesOffToExplosion    = 0.3;
    public const double ExplosionToRefill       = 0.6;
    public const double ScatterLandOtherWait    = 0.8;
    public const double OrbLandOtherWait        = 0.6;
    public const double NoWinNextSpinGap        = 0.2;
    /// <summary>
    /// NetLateAfter sets how long a reply may take before it is treated as late.
    /// </summary>
    public const double NetLateAfter            = 1.0;
  }

  /// <summary>
  /// A reel moves from Idle through the fall and fill phases.
  /// </summary>
  public enum ZeusReelPhase { Idle, FallDown, FillDown, FillOffset }

  public enum ZeusReelEventKind
  {
    ColumnStart,
    IconLanded,
    ReelStop,
    IconAtRest,
    ColumnDone,
    ThunderEarly,
    Thunder,
    Shock,
    ScatterAppear,
    BonusAppear,
    AllFallDownStop,
    AllRollStop,
  }
}
