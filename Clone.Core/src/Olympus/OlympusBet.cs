/*
 * Olympus bet enums: the direction of a bet change, what must resume after a spin, and the big-win
 * tier.
 */
namespace Clone.Core.Olympus
{
  /// <summary>
  /// Reduce and Add are -1 and +1, so the value can be used as a step direction, and Max is 0.
  /// </summary>
  public enum ZeusBetChange { Reduce = -1, Max = 0, Add = 1 }

  public enum ZeusContinueKind { None, FreeGameBetweenSpins, FreeGameTumblePending, MainGameTumblePending }

  /// <summary>
  /// None is -1, so a valid tier is any value of 0 or more, up to Epic at 3.
  /// </summary>
  public enum ZeusBigWinTier { None = -1, Big = 0, Super = 1, Mega = 2, Epic = 3 }
}
