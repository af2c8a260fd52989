using System;
using System.Collections.Generic;

namespace Clone.Core.Video
{
    /// <summary>
    /// One bundled bonus video.
    /// </summary>
    public sealed class RawVideoClip
    {
        /// <summary>
        /// The name without extension; Find accepts this or File.
        /// </summary>
        public string Stem { get; }

        /// <summary>Stem plus the .mp4 extension.</summary>
        public string File { get; }

        /// <summary>The md5 of the corresponding asset.</summary>
        public string Md5 { get; }

        /// <summary>
        /// The size of the corresponding asset in bytes.
        /// </summary>
        public long Size { get; }

        /// <summary>
        /// Full encoded frame size; for alpha clips this includes both stacked halves.
        /// </summary>
        public int Width { get; }
        public int Height { get; }

        /// <summary>Length in 30fps frames.</summary>
        public int Frames { get; }

        /// <summary>0 means none.</summary>
        public int FadeInMs { get; }

        /// <summary>
        /// 0 means none, as for FadeInMs.
        /// </summary>
        public int FadeOutMs { get; }

        /// <summary>True when the frame carries an alpha half stacked under the colour half.</summary>
        public bool IsAlpha { get; }

        /// <summary>
        /// Drawn repeatedly by the Loop player kind.
        /// </summary>
        public bool Looping { get; }

        /// <summary>How the clip is drawn.</summary>
        public RawVideoPlayerKind Kind { get; }

        public RawVideoClip(
            string stem,
            string file,
            string md5,
            long size,
            int width,
            int height,
            int frames,
            int fadeInMs,
            int fadeOutMs,
            bool isAlpha,
            bool looping,
            RawVideoPlayerKind kind)
        {
            Stem = stem;
            File = file;
            Md5 = md5;
            Size = size;
            Width = width;
            Height = height;
            Frames = frames;
            FadeInMs = fadeInMs;
            FadeOutMs = fadeOutMs;
            IsAlpha = isAlpha;
            Looping = looping;
            Kind = kind;
        }

        /// <summary>Frames at 30fps.</summary>
        public double DurationSeconds => Frames / 30.0;

        /// <summary>Whether the payoff has to wait for a decoded frame before it fades in.</summary>
        public bool NeedFrameReady => RawVideoMath.NeedFrameReady(FadeInMs, FadeOutMs);
    }

    /// <summary>
    /// The bonus video rows, in the table's own order.
    /// </summary>
    public static class RawVideoClips
    {
        /// <summary>Where the bundle lives: "Billionaire/" followed by the file name.</summary>
        public const string StreamingFolder = "Billionaire";

        /// <summary>
        /// The rows are exposed as read-only; the array behind them is never changed after load.
        /// </summary>
        public static IReadOnlyList<RawVideoClip> All => AllClips;

        /// <summary>
        /// Matches either the stem or the full file name, ordinal and case-sensitive; the first row
        /// in table order wins. Throws rather than returning null when nothing matches.
        /// </summary>
        public static RawVideoClip Find(string stemOrFile)
        {
            foreach (var c in AllClips)
            {
                if (string.Equals(c.Stem, stemOrFile, StringComparison.Ordinal)
                    || string.Equals(c.File, stemOrFile, StringComparison.Ordinal))
                {
                    return c;
                }
            }

            throw new ArgumentException("no Billionaire video named " + stemOrFile);
        }

        /// <summary>
        /// Forward slash joins the folder and file, e.g. "Billionaire/Billionaire_bigwin.mp4".
        /// </summary>
        public static string StreamingRelativePath(RawVideoClip clip) => StreamingFolder + "/" + clip.File;

        /// <summary>
        /// Stacked alpha rows have twice the visible height, e.g. 1386x1440 gives a 1386x720 colour
        /// half. Rows with fades of 300 ms need a decoded frame before showing.
        /// </summary>
        private static readonly RawVideoClip[] AllClips =
        {
            new RawVideoClip("Billionaire_bigwin", "Billionaire_bigwin.mp4", "7d0fc30a85216e26abbc3727cebbdb5d", 678357, 1386, 1440, 128, 0, 0, true, false, RawVideoPlayerKind.VerticalAlpha),
            new RawVideoClip("Billionaire_fg_bg", "Billionaire_fg_bg.mp4", "e455e14cafe773851826cda97911f4ee", 2_993_997, 1112, 834, 301, 0, 0, false, true, RawVideoPlayerKind.Loop),
            new RawVideoClip("Billionaire_fgtobase", "Billionaire_fgtobase.mp4", "3b79d56e0f09a1f3fda7da809537b1ef", 1_433_204, 1386, 720, 118, 300, 300, false, false, RawVideoPlayerKind.Plain),
            new RawVideoClip("Billionaire_free_zc", "Billionaire_free_zc.mp4", "79bf61d76a4c349f734c0787312dacda", 1_008_095, 1386, 720, 82, 300, 300, false, false, RawVideoPlayerKind.Plain),
            new RawVideoClip("Billionaire_goodthing", "Billionaire_goodthing.mp4", "f933465bcdc426c217655ba74d8b25c2", 809_036, 1386, 1440, 128, 0, 0, true, false, RawVideoPlayerKind.VerticalAlpha)
        };
    }
}
