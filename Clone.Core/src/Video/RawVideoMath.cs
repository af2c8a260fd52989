using System;

namespace Clone.Core.Video
{
    /// <summary>
    /// Sampling, scaling, fading and stall checks for the bonus videos.
    /// </summary>
    public static class RawVideoMath
    {
        public const double DesignWidth = 1386d;
        public const double DesignHeight = 640d;
        public const double PrepareTimeoutSeconds = 5d;
        public const double PlayingCheckFirstDelaySeconds = 0.5;
        public const double PlayingCheckIntervalSeconds = 0.3;
        public const double StallEpsilonSeconds = 0.01;
        public const double AlphaSampleVMax = 0.498;
        public const double ColourVOffset = 0.5;
        public const double QuadVScale = 0.5;
        public const double VisibleFromQuadV = 0.004;

        /// <summary>Where the alpha half is sampled for a quad v, capped just below the half line.</summary>
        public static double AlphaSampleV(double quadV) => Math.Min(quadV * 0.5, AlphaSampleVMax);

        /// <summary>The matching v in the colour half.</summary>
        public static double ColourSampleV(double quadV) => AlphaSampleV(quadV) + 0.5;

        /// <summary>
        /// Quad v at or above VisibleFromQuadV maps here: 0.004 halves to 0.002, plus 0.5 gives
        /// 0.502, so the bottom sliver of the quad is hidden.
        /// </summary>
        public static bool IsVisible(double quadV) => ColourSampleV(quadV) >= 0.502;

        /// <summary>
        /// The red channel of the alpha half carries the mask, scaled by the tint's alpha.
        /// </summary>
        public static double OutputAlpha(double quadV, double sampledRed, double tintW)
        {
            var visible = IsVisible(quadV) ? 1d : 0d;
            return visible * sampledRed * tintW;
        }

        /// <summary>
        /// Texture v runs bottom-up while frame rows run top-down, so v 1 is row 0 and v 0 is the
        /// last row.
        /// </summary>
        public static double VideoRowOfV(double v, int frameHeight) => (1d - v) * frameHeight;

        /// <summary>Splits a stacked frame into its upper and lower halves.</summary>
        public static void StackedRects(int width, int height, out VideoRect colour, out VideoRect alpha)
        {
            // Odd heights would give unequal halves and misalign the alpha mask with the colour.
            if (height <= 0 || height % 2 != 0)
            {
                throw new ArgumentException("a stacked frame has an even height, got " + height);
            }

            var half = height / 2;
            colour = new VideoRect(0, 0, width, half);
            alpha = new VideoRect(0, half, width, half);
        }

        /// <summary>The scale that fills the design width and the screen-aspect design height.</summary>
        public static double CalcFillScale(double width, double height, double screenWidth, double screenHeight)
        {
            var aspect = screenWidth / screenHeight;
            var designWidth = DesignWidth;
            // Rounded up so the design box is never shorter than the screen aspect needs; e.g. a
            // 16:9 screen gives ceil(1386/1.777...) = 780.
            var designHeight = Math.Ceiling(designWidth / aspect);
            var byWidth = designWidth / width;
            var byHeight = designHeight / height;
            // The larger scale covers both dimensions, cropping the other rather than leaving
            // bars.
            return Math.Max(byWidth, byHeight);
        }

        /// <summary>A stacked alpha clip fills with its visible half and is squashed vertically by half.</summary>
        public static void RawImageScale(double width, double height, bool verticalAlphaPlayer, bool isAlpha, double screenWidth, double screenHeight, out double scaleX, out double scaleY)
        {
            if (verticalAlphaPlayer && isAlpha)
            {
                // Only the colour half is shown, so it is fitted at half height; scaleY is then
                // halved because the quad shows half the texture.
                var stackedScale = CalcFillScale(width, height * 0.5, screenWidth, screenHeight);
                scaleX = stackedScale;
                scaleY = stackedScale * 0.5;
                return;
            }

            var scale = CalcFillScale(width, height, screenWidth, screenHeight);
            scaleX = scale;
            scaleY = scale;
        }

        public static bool NeedFrameReady(double fadeInMs, double fadeOutMs) => fadeInMs > 0d || fadeOutMs > 0d;

        public static double StartAlpha(bool needFrameReady) => needFrameReady ? 0d : 1d;

        /// <summary>Ramps up over the fade-in, down over the fade-out, otherwise fully opaque.</summary>
        public static double FadeAlpha(double time, double length, double fadeInMs, double fadeOutMs)
        {
            // Checked before the fade-out, so on a clip shorter than both fades the fade-in wins.
            if (fadeInMs > 0d && time <= fadeInMs / 1000d)
            {
                return time / (fadeInMs / 1000d);
            }

            // Fade-out ramps from 1 down to 0 at length; e.g. 300 ms with 0.15 s left gives 0.5.
            var remaining = length - time;
            if (fadeOutMs > 0d && remaining <= fadeOutMs / 1000d)
            {
                return remaining / (fadeOutMs / 1000d);
            }

            return 1d;
        }

        /// <summary>
        /// A negative lastTime marks no sample yet and a zero curTime means not started, so neither
        /// counts as a stall. Changes under 10 ms between checks count as stuck.
        /// </summary>
        public static bool IsStalled(double lastTime, double curTime) =>
            lastTime >= 0d && curTime > 0d && Math.Abs(curTime - lastTime) < StallEpsilonSeconds;
    }
}
