/*
 * An immutable integer rectangle with value equality over all four fields;
 * RawVideoMath.StackedRects uses it to split a stacked frame into its colour and alpha halves.
 */
using System;

namespace Clone.Core.Video
{
    /// <summary>A left edge, a top edge and both sizes.</summary>
    public readonly struct VideoRect : IEquatable<VideoRect>
    {
        public readonly int X;
        public readonly int Y;
        public readonly int Width;
        public readonly int Height;

        public VideoRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Equals(VideoRect o) => X == o.X && Y == o.Y && Width == o.Width && Height == o.Height;

        public override bool Equals(object obj) => obj is VideoRect o && Equals(o);

        /// <summary>
        /// Each field is folded in by multiplying by 397 and xoring, so rectangles that are equal
        /// under Equals hash alike.
        /// </summary>
        public override int GetHashCode() => (((X * 397) ^ Y) * 397 ^ Width) * 397 ^ Height;

        /// <summary>
        /// For a stacked frame 1386 wide and 640 high, the alpha half prints as (0,320 1386x320).
        /// </summary>
        public override string ToString() => "(" + X + "," + Y + " " + Width + "x" + Height + ")";
    }
}
