/*
 * Kinds of raw video player: plain, looping, or with vertical alpha.
 */
namespace Clone.Core.Video
{
  public enum RawVideoPlayerKind
  {
    Plain,
    Loop,
    VerticalAlpha,
  }
}
