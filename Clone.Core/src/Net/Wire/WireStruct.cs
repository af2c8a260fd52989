/*
 * Defines the base class for packable structs and messages, a growable writer that packs them
 * against their class plan, and array helpers for fixed-size fields. A struct names its class in
 * WireName. Pack fetches that class's plan and calls WriteFields, and each typed writer call
 * consumes the next slot, writing its leading pad bytes first. The trailing pad follows the last
 * value. Nested structs are written with Struct into the same plan. Neither Pack nor Unpack calls
 * the trailer hooks.
 */
using System;
using System.Text;
using Clone.Core.Net.Messages;

namespace Clone.Core.Net.Wire
{
    public abstract class WireStruct
    {
        /// <summary>
        /// Class name used to look up the pack plan, and checked by WireWriter.Struct.
        /// </summary>
        public abstract string WireName { get; }

        public abstract string WireModule { get; }

        protected internal abstract void WriteFields(WireWriter w);

        protected internal abstract void ReadFields(WireReader r);

        protected internal virtual void WriteTrailer(WireWriter w)
        {
        }

        protected internal virtual void ReadTrailer(WireReader r)
        {
        }

        public override string ToString() => WireName;
    }

    public abstract class NetMsg : WireStruct
    {
        /// <summary>
        /// Message id for this type; WireHeader stays null unless a subclass supplies one.
        /// </summary>
        public abstract ushort WireMsgId { get; }

        public virtual MsgHeadDef WireHeader => null;
    }

    public sealed class WireWriter
    {
        /// <summary>
        /// Starts at 256 bytes and grows through Ensure; only the first _len bytes count as output.
        /// </summary>
        private byte[] _buf = new byte[256];

        private int _len;

        private LuaPackPlan _plan;

        private int _op;

        public int Length => _len;

        /// <summary>
        /// Copies the written bytes out, so later writes leave the returned array unchanged.
        /// </summary>
        public byte[] ToArray()
        {
            var result = new byte[_len];
            Buffer.BlockCopy(_buf, 0, result, 0, _len);
            return result;
        }

        /// <summary>
        /// Saves and restores the outer plan and slot index, so Pack can be called from inside
        /// another struct's WriteFields. The nested struct's bytes, with its own padding, are then
        /// appended in place. Every slot must be written, and TrailingPad zeros close the struct.
        /// </summary>
        public void Pack(WireStruct s)
        {
            if (s == null)
            {
                throw new WireFormatException("pack of a null struct");
            }

            var prevPlan = _plan;
            var prevOp = _op;
            _plan = LuaPackPlan.For(s.WireName);
            _op = 0;
            s.WriteFields(this);
            if (_op != _plan.Count)
            {
                throw new WireFormatException(
                    s.WireName + ": the fields gave " + _op + " values, the format packs " + _plan.Count);
            }

            Zeros(_plan.TrailingPad);
            _plan = prevPlan;
            _op = prevOp;
        }

        /// <summary>
        /// Writes a nested struct's fields as slots of the current plan, after checking that its
        /// class name matches the one the outer format expects.
        /// </summary>
        public void Struct(WireStruct s, string luaClass)
        {
            if (s == null)
            {
                throw new WireFormatException("nested " + luaClass + " is null");
            }

            if (s.WireName != luaClass)
            {
                throw new WireFormatException("nested field wants " + luaClass + ", got " + s.WireName);
            }

            s.WriteFields(this);
        }

        public void SByte(sbyte v) => Int(LuaPackKind.Int, 1, (byte)v);

        public void Byte(byte v) => Int(LuaPackKind.UInt, 1, v);

        public void Int16(short v) => Int(LuaPackKind.Int, 2, (ushort)v);

        public void UInt16(ushort v) => Int(LuaPackKind.UInt, 2, v);

        public void Int32(int v) => Int(LuaPackKind.Int, 4, (uint)v);

        public void UInt32(uint v) => Int(LuaPackKind.UInt, 4, v);

        public void Int64(long v) => Int(LuaPackKind.Int, 8, (ulong)v);

        /// <summary>
        /// Encodes the string as UTF-8, then writes the slot's leading pad, the bytes, and zeros up
        /// to size. "ab" in a 4-byte field becomes two text bytes and two zeros. A string that
        /// fills the field exactly has no terminating zero, and a longer encoding throws.
        /// </summary>
        public void Str(string v, int size)
        {
            var op = Take(LuaPackKind.Char, size);
            if (v == null)
            {
                throw new WireFormatException("a c" + size + " string is null");
            }

            var b = Encoding.UTF8.GetBytes(v);
            if (b.Length > size)
            {
                throw new WireFormatException(
                    "string longer than given size (" + b.Length + " > " + size + ")");
            }

            Zeros(op.PadBefore);
            Ensure(size);
            Buffer.BlockCopy(b, 0, _buf, _len, b.Length);
            _len = _len + b.Length;
            Zeros(size - b.Length);
        }

        /// <summary>
        /// Writes byte i of bits at offset i for little-endian, or at size − 1 − i for big-endian.
        /// So 0x0102 in 2 bytes gives 02 01 little-endian or 01 02 big-endian. Signed values arrive
        /// as their two's complement bits.
        /// </summary>
        private void Int(LuaPackKind kind, int size, ulong bits)
        {
            var op = Take(kind, size);
            Zeros(op.PadBefore);
            Ensure(size);
            for (var i = 0; i < size; i++)
            {
                var o = op.Little ? i : size - 1 - i;
                _buf[_len + o] = (byte)(bits >> (8 * i));
            }

            _len = _len + size;
        }

        private LuaPackOp Take(LuaPackKind kind, int size)
        {
            if (_plan == null)
            {
                throw new WireFormatException("a value outside Pack()");
            }

            if (_op >= _plan.Count)
            {
                throw new WireFormatException(
                    "more values than the format packs (" + _plan.Count + ") at " + kind + "/" + size);
            }

            var op = _plan.Op(_op);
            if (op.Kind != kind || op.Size != size)
            {
                throw new WireFormatException(
                    "value " + _op + " is " + kind + "/" + size + " but the format has " + op);
            }

            _op++;
            return op;
        }

        /// <summary>
        /// Appends n zero bytes; a zero or negative n writes nothing.
        /// </summary>
        private void Zeros(int n)
        {
            if (n <= 0)
            {
                return;
            }

            Ensure(n);
            Array.Clear(_buf, _len, n);
            _len = _len + n;
        }

        /// <summary>
        /// Doubles capacity until n more bytes fit. With a 256-byte buffer and _len 250, n = 10
        /// grows it to 512.
        /// </summary>
        private void Ensure(int n)
        {
            if (_len + n <= _buf.Length)
            {
                return;
            }

            var cap = _buf.Length * 2;
            while (cap < _len + n)
            {
                cap = cap * 2;
            }

            Array.Resize(ref _buf, cap);
        }
    }

    /// <summary>
    /// Builds arrays for fixed-count fields with every element set, so a new struct packs without
    /// null entries. It also checks an array's length against the count the format packs.
    /// </summary>
    public static class WireInit
    {
        public static T[] Structs<T>(int n) where T : WireStruct, new()
        {
            var a = new T[n];
            for (var i = 0; i < n; i++)
            {
                a[i] = new T();
            }

            return a;
        }

        public static string[] Strings(int n)
        {
            var a = new string[n];
            for (var i = 0; i < n; i++)
            {
                a[i] = "";
            }

            return a;
        }

        /// <summary>
        /// Calls row once per element, so each element gets its own instance.
        /// </summary>
        public static T[] Rows<T>(int n, Func<T> row)
        {
            var a = new T[n];
            for (var i = 0; i < n; i++)
            {
                a[i] = row();
            }

            return a;
        }

        /// <summary>
        /// Throws when the array is null or its length differs from n, naming the field in the
        /// message.
        /// </summary>
        public static void CheckLength(Array a, int n, string field)
        {
            if (a == null)
            {
                throw new WireFormatException(field + " is null (the format packs " + n + " values)");
            }

            if (a.Length != n)
            {
                throw new WireFormatException(
                    field + " has " + a.Length + " elements, the format packs " + n);
            }
        }
    }
}
