/*
 * Timing for one reel column's stop: which column, whether it is in focus, and four double time
 * points for the call, settle, land and sound steps.
 */
namespace Clone.Core.Billionaire
{
  public struct BillionaireColumnStop
  {
    public int Column;
    public bool Focus;
    public double Call;
    public double Settle;
    public double Land;
    public double Sound;
  }
}
