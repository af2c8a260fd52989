/*
 * Reads packed values from a byte range by walking the compiled plan of a struct's class. Unpack
 * sets the current plan, base position and slot index, then calls the struct's ReadFields, which
 * calls the typed readers here. Each of those takes the next slot through Take, so reads must
 * match the format's order, kinds and sizes exactly.
 */
using System;
using System.Text;

namespace Clone.Core.Net.Wire
{
    public sealed class WireReader
    {
        private readonly byte[] _data;

        private readonly int _end;

        private int _pos;

        private int _base;

        private LuaPackPlan _plan;

        private int _op;

        /// <summary>
        /// No bounds are checked here; Unpack compares each plan's Size with Remaining before
        /// reading.
        /// </summary>
        public WireReader(byte[] data, int offset, int count)
        {
            _data = data;
            _pos = offset;
            _end = offset + count;
        }

        public int Position => _pos;

        public int Remaining => _end - _pos;

        /// <summary>
        /// Saves and restores the plan, slot index and base, so a struct can Unpack another struct
        /// in the middle of its own fields. Every slot must be read. Afterwards the position jumps
        /// to base plus Size, which skips any trailing padding.
        /// </summary>
        public T Unpack<T>(T s) where T : WireStruct
        {
            var plan = LuaPackPlan.For(s.WireName);
            if (plan.Size > Remaining)
            {
                throw new WireFormatException(
                    s.WireName + ": data string too short (" + Remaining + " < " + plan.Size + ")");
            }

            var prevPlan = _plan;
            var prevOp = _op;
            var prevBase = _base;
            _plan = plan;
            _op = 0;
            _base = _pos;
            s.ReadFields(this);
            if (_op != plan.Count)
            {
                throw new WireFormatException(
                    s.WireName + ": the fields read " + _op + " values, the format has " + plan.Count);
            }

            _pos = _base + plan.Size;
            _plan = prevPlan;
            _op = prevOp;
            _base = prevBase;
            return s;
        }

        /// <summary>
        /// Reads a nested struct's fields against the current plan without a new Unpack, so its
        /// values must be slots of the outer format.
        /// </summary>
        public T Struct<T>(T s) where T : WireStruct
        {
            s.ReadFields(this);
            return s;
        }

        public sbyte SByte() => (sbyte)Int(LuaPackKind.Int, 1);

        public byte Byte() => (byte)Int(LuaPackKind.UInt, 1);

        public short Int16() => (short)Int(LuaPackKind.Int, 2);

        public ushort UInt16() => (ushort)Int(LuaPackKind.UInt, 2);

        public int Int32() => (int)Int(LuaPackKind.Int, 4);

        public uint UInt32() => (uint)Int(LuaPackKind.UInt, 4);

        public long Int64() => (long)Int(LuaPackKind.Int, 8);

        /// <summary>
        /// Decodes the bytes up to the first zero inside the fixed size as UTF-8, then moves past
        /// the whole field. A 4-byte field holding two text bytes and two zeros yields a string
        /// from those two bytes.
        /// </summary>
        public string Str(int size)
        {
            var op = Take(LuaPackKind.Char, size);
            var at = _base + op.Offset;
            var len = 0;
            while (len < size && _data[at + len] != 0)
            {
                len++;
            }

            _pos = at + size;
            return Encoding.UTF8.GetString(_data, at, len);
        }

        /// <summary>
        /// Reads at base plus the slot's offset, so any pad bytes before the slot are skipped. Byte
        /// i of the result comes from position i for little-endian, or size − 1 − i for big-endian.
        /// So bytes 01 02 read as 0x0201 little-endian and 0x0102 big-endian. Signed callers cast
        /// the low bits, so 0xFF read by SByte becomes −1.
        /// </summary>
        private ulong Int(LuaPackKind kind, int size)
        {
            var op = Take(kind, size);
            var at = _base + op.Offset;
            ulong bits = 0;
            for (var i = 0; i < size; i++)
            {
                var o = op.Little ? i : size - 1 - i;
                bits |= (ulong)_data[at + o] << (8 * i);
            }

            _pos = at + size;
            return bits;
        }

        private LuaPackOp Take(LuaPackKind kind, int size)
        {
            if (_plan == null)
            {
                throw new WireFormatException("a value outside Unpack()");
            }

            if (_op >= _plan.Count)
            {
                throw new WireFormatException(
                    "more values read than the format has (" + _plan.Count + ")");
            }

            var op = _plan.Op(_op);
            if (op.Kind != kind || op.Size != size)
            {
                throw new WireFormatException(
                    "value " + _op + " is read as " + kind + "/" + size + " but the format has " + op);
            }

            _op++;
            return op;
        }
    }
}
