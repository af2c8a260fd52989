/*
 * Scales a touch slop in dp to a drag threshold in pixels and decides when finger movement cancels
 * a long press on phones.
 */
namespace Clone.Core.App
{
    public static class PhoneTouchRules
    {
        public const int OriginalDragThresholdPx = 10;

        public const double TouchSlopDp = 8;

        public const double BaselineDpi = 160;

        public const int MaxDragThresholdPx = 48;

        public static int DragThresholdPixels(double dpi)
        {
            // Non-finite or non-positive dpi falls back to 10 px.
            if (double.IsNaN(dpi) || double.IsInfinity(dpi) || dpi <= 0)
            {
                return OriginalDragThresholdPx;
            }
            // 8 dp is scaled by dpi/160 and then clamped to 10..48: dpi 160 gives 8, raised to 10;
            // dpi 480 gives 24; dpi 1000 gives 50, lowered to 48.
            int grown = (int)System.Math.Round(TouchSlopDp * dpi / BaselineDpi, System.MidpointRounding.AwayFromZero);
            return System.Math.Min(MaxDragThresholdPx, System.Math.Max(OriginalDragThresholdPx, grown));
        }

        public static bool CancelsLongPress(bool phone, bool dragging, double movedPx, double thresholdPx)
        {
            if (!phone)
            {
                return false;
            }
            // Non-phones never cancel, and moving exactly the threshold distance does not cancel.
            return dragging || movedPx > thresholdPx;
        }
    }
}
