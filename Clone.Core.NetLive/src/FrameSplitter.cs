using System;
using System.Collections.Generic;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// Why a split poisoned. A bad length or bad magic means a server is speaking another protocol or a
    /// byte went missing, so the splitter stops and says which it was.
    /// </summary>
    public enum FrameFault
    {
        /// <summary>
        /// The default value, so a splitter that has never faulted reports None without having to
        /// set it.
        /// </summary>
        None,
        /// <summary>The two bytes that open every frame were not (3, 1).</summary>
        BadMagic,
        /// <summary>The length did not fit the on-wire signed i2: over 32 767 bytes.</summary>
        LengthAboveCap,
        /// <summary>Below the 20 bytes accepted: the 4-byte header plus one 16-byte message header.</summary>
        LengthBelowFloor,
    }

    /// <summary>
    /// Raised only from the throwing <see cref="FrameSplitter.Push(byte[],int,int)"/>.
    /// </summary>
    public sealed class FrameException : Exception
    {
        /// <summary>
        /// The fault that stopped the splitter. It is never None when this exception is thrown.
        /// </summary>
        public FrameFault Fault { get; }
        /// <summary>
        /// The signed length as it was read. A LengthAboveCap value is negative here, for example a
        /// declared 0x8000 shows as -32768. BadMagic always carries 0.
        /// </summary>
        public int DeclaredLength { get; }

        public FrameException(FrameFault fault, int declaredLength)
            : base(Describe(fault, declaredLength))
        {
            Fault = fault;
            DeclaredLength = declaredLength;
        }

        private static string Describe(FrameFault fault, int length)
        {
            switch (fault)
            {
                case FrameFault.BadMagic: return "wrong frame magic (expected 03 01)";
                case FrameFault.LengthAboveCap: return "frame length " + length + " is negative as a signed i2: the frame is over " + FrameSplitter.MaxFrameLength + " bytes";
                case FrameFault.LengthBelowFloor: return "frame length " + length + " is below the " + FrameSplitter.MinFrameLength + " byte floor";
                default: return "no fault";
            }
        }
    }

    /// <summary>
    /// Cuts a TCP byte stream into whole frames.
    ///
    /// A frame is a 4-byte header, magic 03 01 and a big-endian 16-bit total length counted from byte 0, then a
    /// 16-byte message header and the body. The length is read back as a signed value, so a length with the top bit
    /// set is refused, and a length below 20 is refused too. Nothing else about the bytes is checked here.
    ///
    /// An empty receive and a receive that ends mid-frame are not faults: the fraction is held for the next one.
    ///
    /// Not thread-safe: one caller owns one instance.
    /// </summary>
    public sealed class FrameSplitter
    {
        /// <summary>The first of the two bytes that open every frame.</summary>
        public const byte Tag0 = 0x03;
        /// <summary>The second of the two bytes that open every frame.</summary>
        public const byte Tag1 = 0x01;

        /// <summary>The 2-byte magic and the 2-byte length beside it.</summary>
        public const int HeaderSize = 4;
        /// <summary>The message header each frame carries between the frame header and the body.</summary>
        public const int MsgHeadSize = 16;
        /// <summary>The length floor: <see cref="HeaderSize"/> + <see cref="MsgHeadSize"/>, a whole frame with a zero-byte body.</summary>
        public const int MinFrameLength = HeaderSize + MsgHeadSize;
        /// <summary>
        /// The on-wire length is a signed 16-bit and the negative test runs on the value after it has been read back
        /// as one, so 32,767 is the largest length that comes out positive: this is the frame-size cap.
        /// </summary>
        public const int MaxFrameLength = short.MaxValue;

        /// <summary>
        /// Body offsets, counted after the frame header: msgId halfword at body+4 and userId word at body+8, both little-endian.
        /// </summary>
        public const int MsgIdOffsetInBody = 4;
        public const int UserIdOffsetInBody = 8;

        // Grows by doubling and never shrinks.
        private byte[] _buf = new byte[256];
        private int _len;

        /// <summary>The fault that poisoned this splitter, or <see cref="FrameFault.None"/> while it is healthy.</summary>
        public FrameFault Fault { get; private set; }

        /// <summary>The declared length behind <see cref="Fault"/>, for the messages and for the caller that wants it.</summary>
        public int FaultLength { get; private set; }

        /// <summary>Bytes held waiting for the rest of their frame. Use it to size a receive, not as a count of frames.</summary>
        public int Pending
        {
            get { return _len; }
        }

        /// <summary>
        /// Discards whatever was held and clears the fault, for a connect or a reconnect.
        /// </summary>
        public void Reset()
        {
            _len = 0;
            Fault = FrameFault.None;
            FaultLength = 0;
        }

        /// <summary>
        /// Feeds one network receive in and adds every frame it completes to <paramref name="frames"/>, oldest first.
        ///
        /// A received buffer is not a packet: TCP owns the boundaries, so every unit here follows its own declared
        /// length and a receive can carry zero, one, several or a fraction of a frame. The fraction is held for the
        /// next receive. Returns the fault that poisoned this splitter, or <see cref="FrameFault.None"/>; once
        /// poisoned, every call returns that fault until <see cref="Reset"/>.
        /// </summary>
        public FrameFault TryPush(byte[] data, int offset, int count, List<byte[]> frames)
        {
            if (data == null) { throw new ArgumentNullException("data"); }
            if (frames == null) { throw new ArgumentNullException("frames"); }
            // Writing it as offset > data.Length - count avoids computing offset + count, which
            // could overflow int for large values.
            if (offset < 0 || count < 0 || offset > data.Length - count) { throw new ArgumentOutOfRangeException("count"); }
            // A poisoned splitter does not append the new bytes, so everything received after the
            // fault is dropped until Reset.
            if (Fault != FrameFault.None) { return Fault; }
            Append(data, offset, count);
            int pos = 0;
            while (true)
            {
                int available = _len - pos;
                // The magic is checked one byte at a time, as each byte arrives. A stream that
                // opens with a wrong byte poisons on its first byte instead of waiting for all
                // four header bytes.
                if (available >= 1 && _buf[pos] != Tag0) { return Poison(FrameFault.BadMagic, 0); }
                if (available >= 2 && _buf[pos + 1] != Tag1) { return Poison(FrameFault.BadMagic, 0); }
                if (available < HeaderSize) { break; }
                // Signed read back as signed: hi-then-lo, and the cast is the whole cap check.
                // A length n in [0x8000, 0xFFFF] arrives as the negative i2 n-65,536 and is refused as one.
                int length = (short)((_buf[pos + 2] << 8) | _buf[pos + 3]);
                if (length < 0) { return Poison(FrameFault.LengthAboveCap, length); }
                if (length < MinFrameLength) { return Poison(FrameFault.LengthBelowFloor, length); }
                // The header is complete but the body is not. The loop stops and keeps the partial
                // frame from pos onward for the next receive.
                if (available < length) { break; }
                byte[] frame = new byte[length];
                Buffer.BlockCopy(_buf, pos, frame, 0, length);
                frames.Add(frame);
                // The next frame starts exactly where this one's declared length ends. For
                // example, a 26-byte frame followed by a 20-byte frame gives pos values 0, 26 and
                // then 46.
                pos += length;
            }
            int remaining = _len - pos;
            // Slides the unfinished tail to index 0, so the held bytes always start the buffer.
            // This relies on the loop reading from pos 0 on every call. The copy is skipped when
            // nothing was consumed or nothing is left.
            if (pos > 0 && remaining > 0) { Buffer.BlockCopy(_buf, pos, _buf, 0, remaining); }
            _len = remaining;
            return FrameFault.None;
        }

        /// <summary>Throwing form: every frame wholly in `data`, or a <see cref="FrameException"/> at the first bad boundary.
        /// `data` is the bytes of one receive; it may be empty, may hold half a frame, and may be followed by bytes from
        /// the next one, none of which is a fault.</summary>
        public List<byte[]> Push(byte[] data, int offset, int count)
        {
            List<byte[]> frames = new List<byte[]>();
            FrameFault fault = TryPush(data, offset, count, frames);
            // The frames this call completed before the fault are in the discarded list. Only the
            // exception reaches the caller.
            if (fault != FrameFault.None) { throw new FrameException(fault, FaultLength); }
            return frames;
        }

        public List<byte[]> Push(byte[] data)
        {
            if (data == null) { throw new ArgumentNullException("data"); }
            return Push(data, 0, data.Length);
        }

        /// <summary>
        /// Message id of a whole frame: the little-endian halfword at body offset 4.
        /// </summary>
        public static ushort PeekMsgId(byte[] frame)
        {
            CheckWhole(frame);
            const int at = HeaderSize + MsgIdOffsetInBody;
            // This reads bytes 8 and 9 of the frame, low byte first. For example, bytes 0x2A 0x01
            // give 0x012A, which is 298.
            return (ushort)(frame[at] | (frame[at + 1] << 8));
        }

        /// <summary>Sender id of a whole frame: the little-endian word at body offset 8.</summary>
        public static int PeekUserId(byte[] frame)
        {
            CheckWhole(frame);
            const int at = HeaderSize + UserIdOffsetInBody;
            // Shifting the top byte left by 24 sets the sign bit when that byte is 0x80 or above.
            // For example, FF FF FF FF reads as -1.
            return frame[at] | (frame[at + 1] << 8) | (frame[at + 2] << 16) | (frame[at + 3] << 24);
        }

        private static void CheckWhole(byte[] frame)
        {
            if (frame == null) { throw new ArgumentNullException("frame"); }
            // The 20-byte floor covers every byte read above. The last byte read is index 15, the
            // top byte of the user id.
            if (frame.Length < MinFrameLength) { throw new ArgumentException("a frame is at least " + MinFrameLength + " bytes", "frame"); }
        }

        /// <summary>
        /// Freezes this splitter on its first fault and forgets what it held.
        /// </summary>
        private FrameFault Poison(FrameFault fault, int length)
        {
            Fault = fault;
            FaultLength = length;
            // The held bytes are discarded because, after a bad boundary, none of them can be
            // trusted to align to a frame.
            _len = 0;
            return fault;
        }

        /// <summary>
        /// Copies the new bytes on the end of what is already held, growing the buffer by doubling.
        /// </summary>
        private void Append(byte[] data, int offset, int count)
        {
            int needed = _len + count;
            if (needed > _buf.Length)
            {
                int size = _buf.Length;
                // The size doubles while it is under 2^29. After that it jumps straight to the
                // exact need, because doubling again would overflow int. For example, holding 200
                // bytes in a 256-byte buffer and receiving 100 more grows it to 512.
                while (size < needed) { size = size < 1 << 29 ? size * 2 : needed; }
                Array.Resize(ref _buf, size);
            }
            Buffer.BlockCopy(data, offset, _buf, _len, count);
            _len = needed;
        }
    }
}
