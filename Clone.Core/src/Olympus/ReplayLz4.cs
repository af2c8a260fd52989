/*
 * Converts between hex strings and bytes, decodes LZ4 blocks, and builds literal-only LZ4 blocks;
 * DecodeHex and EncodeHex chain these steps. DecodeBlock walks the block one sequence at a time,
 * copying literals and then back-references into a buffer. EnsureRoom grows that buffer and
 * enforces the maxOutput ceiling. Extension reads the variable-length runs that extend a nibble of
 * 15. The result is trimmed to the bytes actually written.
 */
using System;

namespace Clone.Core.Olympus;

public static class ReplayLz4
{
    /// <summary>
    /// The default decode ceiling, 20480 bytes.
    /// </summary>
    public const int OutputBufferBytes = 20 * 1024;

    public static byte[] FromHex(string hex)
    {
        if (hex == null) throw new ArgumentNullException(nameof(hex));
        // Each byte takes two digits, so an odd length cannot be split into bytes.
        if (hex.Length % 2 != 0) throw new FormatException($"a hex string has an even length, this has {hex.Length}");

        var bytes = new byte[hex.Length / 2];
        for (var i = 0; i < bytes.Length; i++)
        {
            // For example "4F" gives (4 << 4) | 15 = 0x4F.
            bytes[i] = (byte)((Nibble(hex[2 * i]) << 4) | Nibble(hex[2 * i + 1]));
        }
        return bytes;
    }

    /// <summary>
    /// Upper- and lower-case digits both decode, so FromHex accepts either case.
    /// </summary>
    private static int Nibble(char c)
    {
        if (c is >= '0' and <= '9') return c - '0';
        if (c is >= 'a' and <= 'f') return c - 'a' + 10;
        if (c is >= 'A' and <= 'F') return c - 'A' + 10;
        throw new FormatException($"'{c}' is not a hex digit");
    }

    public static string ToHex(byte[] bytes)
    {
        if (bytes == null) throw new ArgumentNullException(nameof(bytes));
        var sb = new System.Text.StringBuilder(bytes.Length * 2);
        // Writes the high nibble first, in lower case, so FromHex("4F") round-trips to "4f".
        foreach (var b in bytes) sb.Append("0123456789abcdef"[b >> 4]).Append("0123456789abcdef"[b & 0xF]);
        return sb.ToString();
    }

    // Decodes one LZ4 block and returns exactly its bytes, never the buffer.
    public static byte[] DecodeBlock(byte[] src, int maxOutput = OutputBufferBytes)
    {
        if (src == null) throw new ArgumentNullException(nameof(src));

        // Starting capacity is four times the input, at least 256 and never above maxOutput. A
        // 10-byte block starts at 256; a 10000-byte block starts at min(20480, 40000) = 20480.
        var output = new byte[Math.Min(maxOutput, Math.Max(256, src.Length * 4))];
        var op = 0;
        var ip = 0;

        while (ip < src.Length)
        {
            var token = src[ip++];

            // The high nibble is the literal count; 15 means more length bytes follow.
            var litLen = token >> 4;
            if (litLen == 15) litLen += Extension(src, ref ip);
            // The count is checked before the copy, so BlockCopy never reads past src.
            if (litLen > src.Length - ip)
                throw new FormatException("the block ends inside a run of literals");

            // EnsureRoom may swap output for a larger array, which is why output is passed by ref.
            EnsureRoom(ref output, op, litLen, maxOutput);
            Buffer.BlockCopy(src, ip, output, op, litLen);
            ip += litLen;
            op += litLen;

            // The last sequence in a block may have no match at all.
            if (ip >= src.Length) break;

            if (src.Length - ip < 2) throw new FormatException("the block ends inside a match offset");
            // The offset is two little-endian bytes counted back from the current write position.
            var offset = src[ip] | (src[ip + 1] << 8);
            ip += 2;
            // Zero, or a distance past the bytes written so far, has no source to copy from.
            if (offset == 0 || offset > op)
                throw new FormatException(
                    $"a match offset of {offset} reaches before the start of the output ({op} bytes so far)");

            var matchLen = token & 0xF;
            if (matchLen == 15) matchLen += Extension(src, ref ip);
            // Matches are at least 4 bytes. A nibble of 15 with extension bytes 255 and 10 gives
            // 15 + 265 + 4 = 284.
            matchLen += 4;
            EnsureRoom(ref output, op, matchLen, maxOutput);

            // Byte by byte on purpose: the source may overlap what this very match is writing.
            var from = op - offset;
            // With offset 1 and length 5, the previous byte is repeated five times, each copy
            // reading the byte just written.
            for (var i = 0; i < matchLen; i++) output[op++] = output[from++];
        }

        var decoded = new byte[op];
        Buffer.BlockCopy(output, 0, decoded, 0, op);
        return decoded;
    }

    /// <summary>
    /// Adds bytes until one is below 255. For example 255, 255, 3 adds 513.
    /// </summary>
    private static int Extension(byte[] src, ref int ip)
    {
        var length = 0;
        byte b;
        do
        {
            if (ip >= src.Length) throw new FormatException("the block ends inside a length");
            b = src[ip++];
            length += b;
        } while (b == 255);
        return length;
    }

    private static void EnsureRoom(ref byte[] output, int op, int extra, int maxOutput)
    {
        // The sum is computed as a long so op + extra cannot overflow int.
        var needed = (long)op + extra;
        if (needed > maxOutput)
            throw new FormatException($"the block decodes to more than {maxOutput} bytes");
        if (needed <= output.Length) return;

        // Doubling keeps the total copying linear while the output grows; the ceiling is
        // reachable because the check above just passed, so the resize cannot land past it.
        var target = Math.Max(needed, (long)output.Length * 2);
        if (target > maxOutput) target = maxOutput;
        Array.Resize(ref output, (int)target);
    }

    // An LZ4 block whose one sequence is only literals, with no match after it.
    public static byte[] EncodeLiterals(byte[] data)
    {
        if (data == null) throw new ArgumentNullException(nameof(data));

        var n = data.Length;
        // One extra byte per full 255 past 15, plus the closing byte. n = 15 needs 1 (a zero), n =
        // 269 needs 1, and n = 270 needs 2 (255, 0).
        var extra = n >= 15 ? 1 + (n - 15) / 255 : 0;
        var output = new byte[1 + extra + n];

        var op = 0;
        if (n < 15)
        {
            // The match nibble stays 0. DecodeBlock stops after the literals because the input
            // ends there.
            output[op++] = (byte)(n << 4);
        }
        else
        {
            output[op++] = 0xF0;
            var rest = n - 15;
            while (rest >= 255) { output[op++] = 255; rest -= 255; }
            // The closing byte is below 255 and may be 0, which ends the extension.
            output[op++] = (byte)rest;
        }
        Buffer.BlockCopy(data, 0, output, op, n);
        return output;
    }

    public static byte[] DecodeHex(string hex, int maxOutput = OutputBufferBytes) =>
        DecodeBlock(FromHex(hex), maxOutput);

    public static string EncodeHex(byte[] data) => ToHex(EncodeLiterals(data));
}
