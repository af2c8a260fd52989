/*
 * Turns messages into length-prefixed frames and back again. Encoding packs a message's fields and
 * then its trailer into a body, and FrameBody puts a four-byte header in front: two fixed tag
 * bytes, then the big-endian total length, which counts the header. Decoding checks that header,
 * peeks the little-endian msgID at byte 4 of the body, asks an IMsgClassMap for a fresh instance
 * and unpacks the body into it. DecodeFrame takes exactly one frame per array. FrameResolver takes
 * a byte stream, carries a partial frame over to the next chunk and skips IDs the map cannot
 * build.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Net.Messages;

namespace Clone.Core.Net.Wire
{
    public static class GameWire
    {
        /// <summary>
        /// The first two bytes of every frame; ReadLength rejects any frame that does not start
        /// with these two values.
        /// </summary>
        public const byte Tag0 = 0x03;
        public const byte Tag1 = 0x01;

        public const int FrameHeaderSize = 4;

        /// <summary>
        /// This is 32767, the largest value a signed 16-bit number holds. ReadLength reads the
        /// length field as a short, so a larger total would come back negative.
        /// </summary>
        public const int MaxFrameLength = 0xFFFF / 2;

        /// <summary>
        /// Position of the msgID inside the body, not the frame; PeekMsgId does not read the four
        /// body bytes before it.
        /// </summary>
        public const int MsgIdOffset = 4;

        /// <summary>
        /// Fields are packed first and the trailer is written after them. DecodeBody reads in the
        /// same order, so the two methods must stay in step.
        /// </summary>
        public static byte[] EncodeBody(NetMsg msg)
        {
            if (msg == null) { throw new ArgumentNullException("msg"); }
            var writer = new WireWriter();
            writer.Pack(msg);
            msg.WriteTrailer(writer);
            return writer.ToArray();
        }

        public static byte[] Frame(NetMsg msg)
        {
            return FrameBody(EncodeBody(msg));
        }

        /// <summary>
        /// The length written includes the header: a 10-byte body gives total 14 and header bytes
        /// 03 01 00 0E. A total above MaxFrameLength throws before any array is allocated.
        /// </summary>
        public static byte[] FrameBody(byte[] body)
        {
            int total = body.Length + FrameHeaderSize;
            if (total > MaxFrameLength)
            {
                throw new WireFormatException("integer overflow: a frame of " + total + " bytes does not fit the i2 length");
            }
            var frame = new byte[total];
            frame[0] = Tag0;
            frame[1] = Tag1;
            // The length is stored big-endian, high byte first.
            frame[2] = (byte)(total >> 8);
            frame[3] = (byte)(total & 0xFF);
            System.Buffer.BlockCopy(body, 0, frame, FrameHeaderSize, body.Length);
            return frame;
        }

        /// <summary>
        /// Returns the number of bytes the message consumed, counted from offset. The reader is
        /// bounded to count bytes, and a final position past that end is reported as an error that
        /// names the message.
        /// </summary>
        public static int DecodeBody(NetMsg msg, byte[] data, int offset, int count)
        {
            var reader = new WireReader(data, offset, count);
            reader.Unpack(msg);
            msg.ReadTrailer(reader);
            int used = reader.Position - offset;
            if (used > count)
            {
                throw new WireFormatException(msg.WireName + ": read " + used + " bytes from a body of " + count);
            }
            return used;
        }

        /// <summary>
        /// The body needs at least six bytes: the four before the msgID plus the msgID's two.
        /// </summary>
        public static ushort PeekMsgId(byte[] data, int bodyOffset, int bodyCount)
        {
            if (bodyCount < MsgIdOffset + 2)
            {
                throw new WireFormatException("a body of " + bodyCount + " bytes has no msgID");
            }
            // Unlike the frame length, the msgID is little-endian: body bytes 34 12 at offsets 4
            // and 5 give 0x1234.
            return (ushort)(data[bodyOffset + MsgIdOffset] | data[bodyOffset + MsgIdOffset + 1] << 8);
        }

        /// <summary>
        /// Expects one complete frame and nothing more, so the declared length must equal the array
        /// length. An ID the map cannot build throws UnknownMessageException instead of being
        /// skipped.
        /// </summary>
        public static NetMsg DecodeFrame(byte[] frame, IMsgClassMap map)
        {
            if (frame == null || frame.Length < FrameHeaderSize)
            {
                throw new WireFormatException("short frame (" + (frame == null ? 0 : frame.Length) + " bytes)");
            }
            int total = ReadLength(frame, 0);
            if (total != frame.Length)
            {
                throw new WireFormatException("length mismatch: the frame says " + total + ", it has " + frame.Length);
            }

            int bodyOffset = FrameHeaderSize;
            int bodyCount = total - FrameHeaderSize;
            ushort msgId = PeekMsgId(frame, bodyOffset, bodyCount);

            NetMsg msg = map.Create(msgId);
            if (msg == null)
            {
                throw new UnknownMessageException(msgId, map.MapName);
            }
            DecodeBody(msg, frame, bodyOffset, bodyCount);
            return msg;
        }

        /// <summary>
        /// Checks the tag bytes and returns the declared total length; callers must make sure four
        /// bytes exist at at. The smallest length accepted is 10 (the header, two more bytes and
        /// four more), which also gives PeekMsgId its six body bytes.
        /// </summary>
        internal static int ReadLength(byte[] data, int at)
        {
            if (data[at] != Tag0 || data[at + 1] != Tag1)
            {
                throw new WireFormatException("wrong magic " + data[at].ToString("X2") + " " + data[at + 1].ToString("X2")
                    + " (expected " + Tag0.ToString("X2") + " " + Tag1.ToString("X2") + ")");
            }
            // The cast to short sign-extends, so a high byte of 0x80 or above yields a negative
            // number, which then fails the minimum-length test below.
            int length = (short)(data[at + 2] << 8 | data[at + 3]);
            if (length < FrameHeaderSize + 2 + 4)
            {
                throw new WireFormatException("frame length " + length + " is too small for a message head");
            }
            return length;
        }
    }

    /// <summary>
    /// Splits a stream of chunks of any size into messages. Bytes after the last complete frame are
    /// kept and placed in front of the next chunk, so a frame may be cut at any byte.
    /// </summary>
    public sealed class FrameResolver
    {
        /// <summary>
        /// Bytes of an unfinished frame from the previous call; empty when the last chunk ended on
        /// a frame boundary.
        /// </summary>
        private byte[] _rest = new byte[0];

        public int Pending => _rest.Length;

        /// <summary>
        /// msgIDs of complete frames that the map could not build; their bytes are consumed and
        /// dropped. Reset does not clear this list.
        /// </summary>
        public List<ushort> Skipped { get; } = new List<ushort>();

        /// <summary>
        /// Drops any buffered partial frame so that the next chunk is read as starting a new frame.
        /// </summary>
        public void Reset()
        {
            _rest = new byte[0];
        }

        /// <summary>
        /// Example: a 3-byte chunk returns nothing and leaves Pending at 3. A following chunk that
        /// completes a 14-byte frame and adds 5 more bytes returns that one message and leaves
        /// Pending at 5. Header errors from ReadLength propagate as exceptions.
        /// </summary>
        public List<NetMsg> Resolve(byte[] chunk, IMsgClassMap map)
        {
            var joined = new byte[_rest.Length + chunk.Length];
            System.Buffer.BlockCopy(_rest, 0, joined, 0, _rest.Length);
            System.Buffer.BlockCopy(chunk, 0, joined, _rest.Length, chunk.Length);

            var messages = new List<NetMsg>();
            int at = 0;
            while (joined.Length - at >= GameWire.FrameHeaderSize)
            {
                int total = GameWire.ReadLength(joined, at);
                // The header has arrived but the rest of the frame has not, so stop and keep
                // everything from at onward.
                if (joined.Length - at < total) { break; }

                int bodyOffset = at + GameWire.FrameHeaderSize;
                int bodyCount = total - GameWire.FrameHeaderSize;
                ushort msgId = GameWire.PeekMsgId(joined, bodyOffset, bodyCount);
                var msg = map.Create(msgId);
                if (msg != null)
                {
                    GameWire.DecodeBody(msg, joined, bodyOffset, bodyCount);
                    messages.Add(msg);
                }
                else
                {
                    Skipped.Add(msgId);
                }
                // Advancing by the declared total keeps the scan aligned on frame boundaries even
                // when the message read fewer bytes.
                at += total;
            }

            // Keep the unparsed tail, which is either shorter than a header or an incomplete
            // frame.
            int rest = joined.Length - at;
            _rest = new byte[rest];
            System.Buffer.BlockCopy(joined, at, _rest, 0, rest);
            return messages;
        }
    }

    /// <summary>
    /// Maps msgIDs to factories that produce fresh, empty messages for decoding; each ID may be
    /// registered only once.
    /// </summary>
    public sealed class MsgClassMap : IMsgClassMap
    {
        private readonly System.Collections.Generic.Dictionary<ushort, System.Func<NetMsg>> _byId =
            new System.Collections.Generic.Dictionary<ushort, System.Func<NetMsg>>();

        public string MapName { get; }

        public MsgClassMap(string name)
        {
            MapName = name;
        }

        public MsgClassMap Add<T>() where T : NetMsg, new()
        {
            // An instance is built here only to read its msgID; every later Create builds a new
            // one.
            ushort id = new T().WireMsgId;
            if (_byId.ContainsKey(id))
            {
                throw new System.ArgumentException(MapName + ": msgID 0x" + id.ToString("X4") + " is already mapped");
            }
            _byId[id] = () => (NetMsg)new T();
            return this;
        }

        public MsgClassMap AddFactory(ushort msgId, System.Func<NetMsg> create)
        {
            if (create == null) { throw new System.ArgumentNullException("create"); }
            if (_byId.ContainsKey(msgId))
            {
                throw new System.ArgumentException(MapName + ": msgID 0x" + msgId.ToString("X4") + " is already mapped");
            }
            _byId[msgId] = create;
            return this;
        }

        /// <summary>
        /// Returns null for an unmapped ID; DecodeFrame turns that into an exception and
        /// FrameResolver into a Skipped entry.
        /// </summary>
        public NetMsg Create(ushort msgId)
        {
            System.Func<NetMsg> create;
            return _byId.TryGetValue(msgId, out create) ? create() : null;
        }
    }
}
