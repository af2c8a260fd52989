using System;

namespace Clone.Core.App.Account
{
    // Checks on the picture a portrait is made from: a file small enough to load, and a header
    // that carries its size, read from the file's bytes.
    public static class AvatarSource
    {
        // 20 MB.
        public const long MaxBytes = 20971520;

        // An empty or negative length is no picture.
        public static SourceVerdict CheckBytes(long fileLength)
        {
            // The length is checked before any bytes are read, so an oversized file is refused
            // without loading it.
            if (fileLength <= 0)
            {
                return SourceVerdict.NotAPicture;
            }

            // Exactly 20 MB passes.
            return fileLength <= MaxBytes ? SourceVerdict.Ok : SourceVerdict.TooLarge;
        }

        public const long MaxPixels = 30000000;

        // The width and height from the header, multiplied as longs.
        public static SourceVerdict CheckPixels(byte[] file)
        {
            if (!TryReadSize(file, out var width, out var height))
            {
                return SourceVerdict.NotAPicture;
            }

            // The long product avoids int overflow, since two sides from a PNG header can each be
            // close to int.MaxValue.
            return (long)width * height <= MaxPixels ? SourceVerdict.Ok : SourceVerdict.TooManyPixels;
        }

        // The size from a PNG or JPEG header; false for anything else.
        public static bool TryReadSize(byte[] file, out int width, out int height)
        {
            width = 0;
            height = 0;

            if (file == null)
            {
                return false;
            }

            // The PNG chunk layout is a 4-byte length at 8, the type at 12 and the IHDR data from
            // 16, all big-endian.
            if (IsPng(file))
            {
                // After the eight-byte signature the first chunk must be IHDR: width at 16,
                // height at 20.
                if (file.Length < 24 || file[12] != 0x49 || file[13] != 0x48 || file[14] != 0x44 || file[15] != 0x52)
                {
                    return false;
                }

                var w = BigEndian32(file, 16);
                var h = BigEndian32(file, 20);

                // PNG sizes are unsigned 32-bit, so values above int.MaxValue are refused rather
                // than wrapped negative.
                if (w < 1 || h < 1 || w > int.MaxValue || h > int.MaxValue)
                {
                    return false;
                }

                width = (int)w;
                height = (int)h;
                return true;
            }

            if (!IsJpeg(file))
            {
                return false;
            }

            // Starts past the two-byte start-of-image marker.
            var p = 2;

            while (NextMarker(file, ref p, out var marker, out var end))
            {
                if (IsFrameHeader(marker))
                {
                    // The frame header: precision, then height, then width.
                    if (p + 9 > file.Length)
                    {
                        return false;
                    }

                    var h = file[p + 5] << 8 | file[p + 6];
                    var w = file[p + 7] << 8 | file[p + 8];

                    if (w < 1 || h < 1)
                    {
                        return false;
                    }

                    width = w;
                    height = h;
                    return true;
                }

                // Scan data reached without a frame header.
                if (marker == 0xDA)
                {
                    return false;
                }

                // Jumps past the whole segment, so bytes inside its data are never taken for
                // markers.
                p = end;
            }

            return false;
        }

        // The EXIF orientation of a JPEG, one to eight with one as unturned; one when the file
        // carries none.
        public static int ExifOrientation(byte[] jpeg)
        {
            if (!IsJpeg(jpeg))
            {
                return 1;
            }

            var p = 2;

            while (NextMarker(jpeg, ref p, out var marker, out var end))
            {
                // Nothing is read past the scan data or the frame header.
                if (marker == 0xDA || IsFrameHeader(marker))
                {
                    return 1;
                }

                // The APP1 block's "Exif" name, then the TIFF it carries.
                if (marker == 0xE1)
                {
                    // Offsets from the 0xFF are the marker at 1, the length at 2 and 3, and "Exif"
                    // plus two zero bytes at 4 to 9. The TIFF starts at 10.
                    var body = p + 10;

                    // body + 8 makes room for the TIFF byte order, the 42 and the first-directory
                    // offset.
                    if (end <= jpeg.Length && body + 8 <= end
                        && jpeg[p + 4] == 'E' && jpeg[p + 5] == 'x'
                        && jpeg[p + 6] == 'i' && jpeg[p + 7] == 'f'
                        && jpeg[p + 8] == 0 && jpeg[p + 9] == 0)
                    {
                        var value = OrientationOfTiff(jpeg, body, end);

                        // A malformed EXIF block does not end the search; a later APP1 may still
                        // carry the value.
                        if (value != 0)
                        {
                            return value;
                        }
                    }
                }

                p = end;
            }

            return 1;
        }

        // The orientation tag (274) of the TIFF's first directory; zero when it is missing or
        // malformed.
        private static int OrientationOfTiff(byte[] b, int tiff, int end)
        {
            bool little;

            if (b[tiff] == 'I' && b[tiff + 1] == 'I')
            {
                little = true;
            }
            else if (b[tiff] == 'M' && b[tiff + 1] == 'M')
            {
                little = false;
            }
            else
            {
                return 0;
            }

            if (U16(b, tiff + 2, little) != 42)
            {
                return 0;
            }

            // The directory offset counts from the TIFF start, not from the file. The check
            // against `tiff` guards a sum that falls before it.
            var directory = tiff + U32(b, tiff + 4, little);
            if (directory < tiff || directory + 2 > end)
            {
                return 0;
            }

            var count = U16(b, (int)directory, little);

            for (var n = 0; n < count; n++)
            {
                // Each directory entry is 12 bytes: the tag, the type, a 4-byte count and a 4-byte
                // value.
                var at = directory + 2 + 12 * n;

                if (at + 12 > end)
                {
                    return 0;
                }

                if (U16(b, (int)at, little) == 274)
                {
                    // The tag must be one SHORT.
                    if (U16(b, (int)at + 2, little) != 3 || U32(b, (int)at + 4, little) != 1)
                    {
                        return 0;
                    }

                    // A single SHORT sits in the first two bytes of the value field, read in the
                    // TIFF's byte order.
                    var value = U16(b, (int)at + 8, little);
                    return value >= 1 && value <= 8 ? value : 0;
                }
            }

            return 0;
        }

        private static int U16(byte[] b, int at, bool little)
        {
            return little ? b[at] | b[at + 1] << 8 : b[at] << 8 | b[at + 1];
        }

        private static long U32(byte[] b, int at, bool little)
        {
            return little
                ? b[at] | (long)b[at + 1] << 8 | (long)b[at + 2] << 16 | (long)b[at + 3] << 24
                : (long)b[at] << 24 | (long)b[at + 1] << 16 | (long)b[at + 2] << 8 | b[at + 3];
        }

        // Turns top-down rows of width x height pixels by an EXIF orientation. Orientations 5 to 8
        // swap the sides; any value outside 2 to 8 returns the rows unchanged.
        public static T[] Orient<T>(T[] topDown, int width, int height, int orientation,
                                     out int outWidth, out int outHeight)
        {
            if (topDown == null)
            {
                throw new ArgumentNullException(nameof(topDown));
            }

            if (width < 1 || height < 1 || topDown.Length != (long)width * height)
            {
                throw new ArgumentException("the pixels do not fill width x height", nameof(topDown));
            }

            // The out sizes are set even when the rows are returned unchanged.
            var swap = orientation >= 5 && orientation <= 8;
            outWidth = swap ? height : width;
            outHeight = swap ? width : height;

            if (orientation < 2 || orientation > 8)
            {
                // The input array itself is returned, not a copy, so a change to the result also
                // changes `topDown`.
                return topDown;
            }

            var turned = new T[topDown.Length];

            for (var doutY = 0; doutY < outHeight; doutY++)
            {
                for (var doutX = 0; doutX < outWidth; doutX++)
                {
                    int srcX, srcY;

                    switch (orientation)
                    {
                        case 2: // mirrored on the column
                            srcX = width - 1 - doutX; srcY = doutY; break;
                        case 3: // rotated 180
                            srcX = width - 1 - doutX; srcY = height - 1 - doutY; break;
                        case 4: // mirrored on the row
                            srcX = doutX; srcY = height - 1 - doutY; break;
                        case 5: // rotated 90, mirrored on the diagonal
                            srcX = doutY; srcY = doutX; break;
                        case 6: // rotated 90
                            // For example, with width 3 and height 2 the output is 2 wide and 3
                            // high, and output (0,0) takes source (0,1).
                            srcX = doutY; srcY = height - 1 - doutX; break;
                        case 7: // rotated 90, mirrored on the other diagonal
                            srcX = width - 1 - doutY; srcY = height - 1 - doutX; break;
                        default: // 8: rotated 270
                            srcX = width - 1 - doutY; srcY = doutX; break;
                    }

                    // Indices use the output width for the output and the source width for the
                    // source; mixing them breaks the turns that swap the sides.
                    turned[doutY * outWidth + doutX] = topDown[srcY * width + srcX];
                }
            }

            return turned;
        }

        // The rows in reverse order.
        public static T[] FlipRows<T>(T[] pixels, int width, int height)
        {
            if (pixels == null)
            {
                throw new ArgumentNullException(nameof(pixels));
            }

            if (width < 1 || height < 1 || pixels.Length != (long)width * height)
            {
                throw new ArgumentException("the pixels do not fill width x height", nameof(pixels));
            }

            var flipped = new T[pixels.Length];

            for (var y = 0; y < height; y++)
            {
                // Row y lands at row height-1-y. For example, with height 4, row 0 becomes row 3.
                Array.Copy(pixels, (long)y * width, flipped, (long)(height - 1 - y) * width, width);
            }

            return flipped;
        }

        private static bool IsPng(byte[] b)
        {
            return b.Length >= 8
                   && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47
                   && b[4] == 0x0D && b[5] == 0x0A && b[6] == 0x1A && b[7] == 0x0A;
        }

        private static bool IsJpeg(byte[] b)
        {
            return b != null && b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8;
        }

        private static long BigEndian32(byte[] b, int at)
        {
            return (long)b[at] << 24 | (long)b[at + 1] << 16 | (long)b[at + 2] << 8 | b[at + 3];
        }

        // SOF0 to SOF15, without DHT, JPG and DAC.
        private static bool IsFrameHeader(int marker)
        {
            // C4, C8 and CC share the frame-header range but carry no size.
            return marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
        }

        // Finds the next segment from `p`: `p` is left on the segment's 0xFF and `segmentEnd` past
        // its data. Stuffed bytes, TEM and the restart markers are passed over; false at the end
        // of the image or of the bytes.
        private static bool NextMarker(byte[] b, ref int p, out int marker, out int segmentEnd)
        {
            marker = 0;
            segmentEnd = 0;

            while (true)
            {
                while (p < b.Length && b[p] != 0xFF)
                {
                    p++;
                }

                // Runs of 0xFF are fill bytes, so all of them are skipped before the marker byte.
                while (p < b.Length && b[p] == 0xFF)
                {
                    p++;
                }

                if (p >= b.Length)
                {
                    return false;
                }

                marker = b[p];
                // Leaves `p` on the 0xFF before the marker, where the caller's offsets are counted
                // from.
                p--;

                // 00 (a stuffed byte), 01 (TEM) and D0 to D8 (restarts and SOI) carry no length,
                // so the scan steps two bytes past them.
                if (marker != 0x00 && marker != 0x01 && (marker < 0xD0 || marker > 0xD8))
                {
                    break;
                }

                p += 2;
            }

            if (marker == 0xD9)
            {
                return false;
            }

            if (p + 4 > b.Length)
            {
                return false;
            }

            var length = b[p + 2] << 8 | b[p + 3];

            // The length counts its own two bytes, so anything under 2 cannot be valid, and a
            // segment running past the bytes is refused.
            if (length < 2 || p + 2 + length > b.Length)
            {
                return false;
            }

            segmentEnd = p + 2 + length;
            return true;
        }
    }
}
