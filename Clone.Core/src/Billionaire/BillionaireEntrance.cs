/*
 * Holds the entrance timing, clip, sound and screen constants, a camera-size helper and a
 * per-frame cover state machine. CoverTimeline waits while the loading window is active, then
 * shows the cover for CoverSeconds of summed frame time and hides it. Each Tick clears the
 * ThisTick flags first, so callers must read them right after the Tick that set them.
 */
using System;

namespace Clone.Core.Billionaire
{
    public static class BillionaireEntrance
    {
        public const double CoverSeconds = 2.0;

        public const double ClipSeconds = 1.2;

        public const string ClipName = "ani_loading3D_start";

        public const string LoadingSound = "Billionaire_loading";

        public const double ChatSocketDelaySeconds = 1.0;

        public const int TargetFrameRate = 60;

        public const double DesignWidth = 1386.0;
        public const double DesignHeight = 640.0;
        public const double PixelPerUnit = 100.0;

        public static float OrthographicSize(int screenWidth, int screenHeight)
        {
            if (screenWidth <= 0 || screenHeight <= 0)
            {
                throw new ArgumentOutOfRangeException("screenWidth", "a screen needs pixels");
            }
            // Fits the design width to the screen. A 1386x640 screen gives 640 / 100 / 2 = 3.2,
            // and a 2772x1280 screen also scales to 640 units high, giving 3.2.
            return (float)(DesignWidth / screenWidth * screenHeight / PixelPerUnit / 2.0);
        }

        public enum Phase
        {
            WaitLoadingWindow = 0,
            Cover = 1,
            Done = 2,
        }

        public sealed class CoverTimeline
        {
            public Phase Phase { get; private set; }
            public double Elapsed { get; private set; }
            public bool CoverShownThisTick { get; private set; }
            public bool CoverHiddenThisTick { get; private set; }

            public void Tick(bool loadingWindowActive, double dt)
            {
                CoverShownThisTick = false;
                CoverHiddenThisTick = false;
                // Waiting never adds dt. The cover's timer starts at zero on the tick when the
                // loading window is first seen inactive, and that tick's dt is not counted.
                if (Phase == Phase.WaitLoadingWindow)
                {
                    if (loadingWindowActive)
                    {
                        return;
                    }
                    Phase = Phase.Cover;
                    Elapsed = 0.0;
                    CoverShownThisTick = true;
                    return;
                }
                if (Phase == Phase.Cover)
                {
                    Elapsed += dt;
                    if (Elapsed >= CoverSeconds)
                    {
                        Phase = Phase.Done;
                        CoverHiddenThisTick = true;
                    }
                }
            }

            public bool CoverVisible { get { return Phase == Phase.Cover; } }
            /// <summary>
            /// The clip time is capped at ClipSeconds, so the 1.2-second clip holds its last frame
            /// for the rest of the 2-second cover. It stays at the cap after Done because Elapsed
            /// no longer changes.
            /// </summary>
            public double ClipTime { get { return Phase == Phase.WaitLoadingWindow ? 0.0 : Math.Min(Elapsed, ClipSeconds); } }
        }
    }
}
