/*
 * Compiles a binary format string into a flat list of value slots, each with its byte offset,
 * leading padding and byte order. One compiled plan is cached per message class name. WireReader
 * and WireWriter walk a plan slot by slot and check each value's kind and size against it. The
 * accepted options are integer, float, double and fixed-length string letters, x and X padding,
 * byte-order marks and the ! alignment cap. Format errors are thrown as WireFormatException, which
 * with its two subclasses also serves as the reader's and writer's error type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.Net.Wire
{
    public sealed class LuaPackPlan
    {
        private const int MaxIntSize = 16;
        private const int NativeMaxAlign = 8;

        /// <summary>
        /// Cache of compiled plans keyed by class name. It is guarded by Gate so that concurrent
        /// lookups compile and store a class only once.
        /// </summary>
        private static readonly Dictionary<string, LuaPackPlan> ByClass = new Dictionary<string, LuaPackPlan>();

        private static readonly object Gate = new object();

        public string Format { get; }

        /// <summary>
        /// Slots in wire order, copied from the build list so the plan stays fixed after
        /// construction.
        /// </summary>
        private readonly LuaPackOp[] _ops;

        public IReadOnlyList<LuaPackOp> Ops => _ops;

        /// <summary>
        /// Padding bytes owed after the last slot, coming from trailing x or X options.
        /// </summary>
        public int TrailingPad { get; }

        /// <summary>
        /// Total byte length, including all padding.
        /// </summary>
        public int Size { get; }

        private LuaPackPlan(string format, List<LuaPackOp> ops, int trailingPad, int size)
        {
            Format = format;
            _ops = ops.ToArray();
            TrailingPad = trailingPad;
            Size = size;
        }

        internal LuaPackOp Op(int index) => _ops[index];

        internal int Count => _ops.Length;

        /// <summary>
        /// The "&lt;" prefix starts the class format in little-endian order, and the format itself
        /// can switch with "&gt;". A format error throws from here, and nothing is cached for that
        /// class.
        /// </summary>
        public static LuaPackPlan For(string luaClass)
        {
            lock (Gate)
            {
                LuaPackPlan plan;
                if (!ByClass.TryGetValue(luaClass, out plan))
                {
                    plan = Compile("<" + LuaFormat.GetFormatStr(luaClass));
                    ByClass[luaClass] = plan;
                }

                return plan;
            }
        }

        /// <summary>
        /// toalign collects the padding owed before the next value, and totalsize is the running
        /// byte offset. Take "&lt;!4bi": "!4" caps alignment at 4, and b lands at offset 0. Then i
        /// (size 4 by default) needs (4 − (1 &amp; 3)) &amp; 3 = 3 pad bytes, so it gets PadBefore
        /// 3 and Offset 4. Size ends at 8 with TrailingPad 0.
        /// </summary>
        public static LuaPackPlan Compile(string fmt)
        {
            var h = new Header();
            var ops = new List<LuaPackOp>();
            var totalsize = 0;
            var toalign = 0;
            var pos = 0;
            while (pos < fmt.Length)
            {
                var opt = GetDetails(h, totalsize, fmt, ref pos, out var size, out var ntoalign);
                toalign = toalign + ntoalign;
                totalsize = totalsize + ntoalign;
                // Only these kinds become slots. No-op options and X contribute at most alignment,
                // which stays in toalign.
                if (opt == "int" || opt == "uint" || opt == "float" || opt == "double" || opt == "char")
                {
                    ops.Add(new LuaPackOp
                    {
                        Kind = opt == "int" ? LuaPackKind.Int
                            : opt == "uint" ? LuaPackKind.UInt
                            : opt == "float" ? LuaPackKind.Float
                            : opt == "double" ? LuaPackKind.Double : LuaPackKind.Char,
                        Size = size,
                        PadBefore = toalign,
                        Offset = totalsize,
                        Little = h.Little,
                    });
                    toalign = 0;
                    totalsize = totalsize + size;
                }
                else if (opt == "padding")
                {
                    toalign = toalign + 1;
                    totalsize = totalsize + 1;
                }
            }

            return new LuaPackPlan(fmt, ops, toalign, totalsize);
        }

        /// <summary>
        /// Reads a run of decimal digits at pos, or returns df without moving when no digit is
        /// there. Accumulation stops before it could overflow int. Any digits left over are unread,
        /// and the next option parse rejects them as an invalid option.
        /// </summary>
        private static int GetNum(string fmt, ref int pos, int df)
        {
            if (pos >= fmt.Length || fmt[pos] < '0' || fmt[pos] > '9')
            {
                return df;
            }

            var num = 0;
            while (pos < fmt.Length && fmt[pos] >= '0' && fmt[pos] <= '9' && num <= (int.MaxValue - 9) / 10)
            {
                num = num * 10 + (fmt[pos] - '0');
                pos++;
            }

            return num;
        }

        /// <summary>
        /// Sizes from 1 to 16 pass, while "i0" or "i17" throws.
        /// </summary>
        private static int GetNumLimit(string fmt, ref int pos, int df)
        {
            var sz = GetNum(fmt, ref pos, df);
            if (sz > MaxIntSize || sz <= 0)
            {
                throw new WireFormatException(
                    "integral size (" + sz.ToString(CultureInfo.InvariantCulture) + ") out of limits [1," + MaxIntSize + "]");
            }

            return sz;
        }

        /// <summary>
        /// Maps one option letter to a kind and a byte size, consuming any size digits that follow
        /// it. Byte-order marks and ! change the shared Header and return "nop" with size 0. '=' is
        /// treated as little-endian here.
        /// </summary>
        private static string GetOption(Header h, string fmt, ref int pos, out int size)
        {
            var opt = fmt[pos++];
            size = 0;
            switch (opt)
            {
                case 'b':
                    size = 1;
                    return "int";

                case 'B':
                    size = 1;
                    return "uint";

                case 'h':
                    size = 2;
                    return "int";

                case 'H':
                    size = 2;
                    return "uint";

                case 'f':
                    size = 4;
                    return "float";

                case 'd':
                    size = 8;
                    return "double";

                case 'i':
                    size = GetNumLimit(fmt, ref pos, 4);
                    return "int";

                case 'I':
                    size = GetNumLimit(fmt, ref pos, 4);
                    return "uint";

                case 'c':
                    // −1 comes back only when no digit follows, so a bare "c" is rejected while
                    // "c0" gives an empty string slot.
                    size = GetNum(fmt, ref pos, -1);
                    if (size == -1)
                    {
                        throw new WireFormatException("missing size for format option 'c'");
                    }

                    return "char";

                case 'x':
                    size = 1;
                    return "padding";

                case 'X':
                    return "paddalign";

                case ' ':
                    return "nop";

                case '<':
                    h.Little = true;
                    return "nop";

                case '>':
                    h.Little = false;
                    return "nop";

                case '=':
                    h.Little = true;
                    return "nop";

                case '!':
                    h.MaxAlign = GetNumLimit(fmt, ref pos, NativeMaxAlign);
                    return "nop";

                default:
                    throw new WireFormatException("invalid format option '" + opt + "'");
            }
        }

        /// <summary>
        /// Returns the option, plus how many pad bytes bring totalsize up to its alignment. X takes
        /// its alignment from the option after it, which is consumed and yields no slot, so "!4Xi"
        /// pads to a multiple of 4 and adds no value. Alignment is capped by MaxAlign, which stays
        /// 1 until a ! option, so without ! nothing is aligned. Strings are never aligned.
        /// </summary>
        private static string GetDetails(Header h, int totalsize, string fmt, ref int pos, out int size, out int ntoalign)
        {
            var opt = GetOption(h, fmt, ref pos, out size);
            var align = size;
            if (opt == "paddalign")
            {
                if (pos >= fmt.Length)
                {
                    throw new WireFormatException("invalid next option for option 'X'");
                }

                var align1 = 0;
                var opt2 = GetOption(h, fmt, ref pos, out align1);
                align = align1;
                if (opt2 == "char" || align == 0)
                {
                    throw new WireFormatException("invalid next option for option 'X'");
                }
            }

            if (align <= 1 || opt == "char")
            {
                ntoalign = 0;
            }
            else
            {
                if (align > h.MaxAlign)
                {
                    align = h.MaxAlign;
                }

                if ((align & (align - 1)) != 0)
                {
                    throw new WireFormatException("format asks for alignment not power of 2");
                }

                // This is the number of bytes from totalsize to the next multiple of align. With
                // align 8 and totalsize 13 it is (8 − 5) & 7 = 3, and at totalsize 16 it is (8 −
                // 0) & 7 = 0.
                ntoalign = (align - (totalsize & (align - 1))) & (align - 1);
            }

            return opt;
        }

        /// <summary>
        /// Parse state carried across the options of one format: the current byte order and the
        /// alignment cap.
        /// </summary>
        private sealed class Header
        {
            public bool Little = true;

            public int MaxAlign = 1;
        }
    }

    public class WireFormatException : Exception
    {
        public WireFormatException(string message) : base(message)
        {
        }

        /// <summary>
        /// Builds the exception for a class whose wire data goes beyond its format, naming the
        /// class and the cited Lua code.
        /// </summary>
        public static WireFormatException NotPorted(string luaClass, string luaCite)
        {
            return new WireNotPortedException(
                luaClass + ": the Lua reads or writes more than the format ("
                + luaCite + "); port it in a partial class (ReadTrailerPort / "
                + "WriteTrailerPort) before using it");
        }
    }

    public sealed class WireNotPortedException : WireFormatException
    {
        public WireNotPortedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Carries the message id that had no matching class. The message text shows it as four hex
    /// digits, for example 0x00AB for 171.
    /// </summary>
    public sealed class UnknownMessageException : WireFormatException
    {
        public ushort MsgId { get; }

        public UnknownMessageException(ushort msgId, string where)
            : base("no class for msgID 0x" + msgId.ToString("X4") + " in " + where)
        {
            MsgId = msgId;
        }
    }
}
