/*
 * Models a Lua number that remembers whether it is an integer or a float, and converts between the
 * two as Lua does. Floor and ToLong switch forms only when the value fits in a signed 64-bit
 * integer. ToString prints integers plainly and floats through FloatToString. FloatToString relies
 * on FormatG, a %g-style formatter that expands the double to its exact decimal value with
 * BigInteger before rounding.
 */
using System;
using System.Globalization;

namespace Clone.Core.App.Numbers {
    /// <summary>
    ///     区分整数与浮点数的 Lua 数值。
    /// </summary>
    public readonly struct LuaNumber
        : IEquatable<LuaNumber> {
        private readonly long _int;

        private readonly double _float;

        public bool IsInteger {
            get;
        }

        LuaNumber(long value) {
            _int = value;
            _float = 0.0;
            IsInteger = true;
        }

        LuaNumber(double value) {
            _int = 0;
            _float = value;
            IsInteger = false;
        }

        public static LuaNumber Int(long value) => new LuaNumber(value);

        public static LuaNumber Float(double value) => new LuaNumber(value);

        public double ToDouble() => IsInteger ? _int : _float;

        public static implicit operator double(LuaNumber n) => n.ToDouble();

        /// <summary>
        ///     取整：整数直接返回，浮点恰能表成 int64 就转，否则抛出。
        /// </summary>
        public long ToLong() {
            if (IsInteger) {
                return _int;
            }

            // The bounds are -2^63 inclusive and 2^63 exclusive, because 2^63 itself does not fit
            // in a long. NaN and infinities fail these checks and throw.
            if (_float == Math.Floor(_float) && _float >= -9.223372036854776E+18 && _float < 9.223372036854776E+18) {
                return (long)_float;
            }

            throw new InvalidOperationException("The Lua number " + this + " has no exact integer representation.");
        }

        public static LuaNumber Floor(double x) {
            double floored = Math.Floor(x);
            // Out-of-range, infinite or NaN results stay floats instead of going through the long
            // cast.
            if (floored >= -9.223372036854776E+18 && floored < 9.223372036854776E+18) {
                return new LuaNumber((long)floored);
            }

            return new LuaNumber(floored);
        }

        /// <summary>按 %.14g 串化浮点数，结果只含数字时补 ".0"。</summary>
        public static string FloatToString(double value) {
            string text = FormatG(value, 14);
            bool integral = true;
            for (int i = 0; i < text.Length; i++) {
                char ch = text[i];
                // Only digits and '-' count as integral. So "3" becomes "3.0" and "-0" becomes
                // "-0.0", while "1e+15", "0.5", "nan" and "inf" stay as they are.
                if (ch != '-' && (ch < '0' || ch > '9')) {
                    integral = false;
                    break;
                }
            }

            return integral ? text + ".0" : text;
        }

        public static string FormatG(double value, int precision) {
            if (precision < 1) {
                precision = 1;
            }

            if (double.IsNaN(value)) {
                return "nan";
            }

            if (double.IsPositiveInfinity(value)) {
                return "inf";
            }

            if (double.IsNegativeInfinity(value)) {
                return "-inf";
            }

            // The sign is read from the raw bits so that negative zero keeps its minus sign.
            long u = BitConverter.DoubleToInt64Bits(value);
            bool neg = u < 0;
            if (value == 0.0) {
                return neg ? "-0" : "0";
            }

            int biasedExponent = (int)((u >> 52) & 2047);
            long mantissa = u & 4503599627370495L;
            // Subnormals use exponent 1 with no implicit leading bit; normal numbers add the
            // hidden 2^52 bit.
            if (biasedExponent == 0) {
                biasedExponent = 1;
            } else {
                mantissa |= 4503599627370496L;
            }

            int exponent = biasedExponent - 1075;
            System.Numerics.BigInteger B;
            int n;
            if (exponent >= 0) {
                B = new System.Numerics.BigInteger(mantissa) << exponent;
                n = 0;
            } else {
                // For a negative binary exponent e, value = mantissa * 5^-e / 10^-e, so B holds
                // the exact decimal digits and n counts how many of them lie after the point. For
                // 0.5, B = 2^52 * 5^53 = 5 * 10^52, which gives "5" plus 52 zeros with n = 53.
                B = new System.Numerics.BigInteger(mantissa) *
                    System.Numerics.BigInteger.Pow(5, -exponent);
                n = -exponent;
            }

            string digits = B.ToString(CultureInfo.InvariantCulture);
            // In the 0.5 example R = 53 - 1 - 53 = -1.
            int R = digits.Length - 1 - n; // 十进制指数
            char[] firstDigits;
            bool rounded = digits.Length > precision;
            if (rounded) {
                char roundDigit = digits[precision];
                bool sticky = true;
                for (int k = precision + 1; k < digits.Length; k++) {
                    if (digits[k] != '0') {
                        sticky = false;
                        break;
                    }
                }

                // Rounds half to even; sticky is true when every digit after the first dropped one
                // is zero. The last kept digit is incremented when the dropped digit is above 5,
                // or is 5 with a non-zero digit after it, or is an exact 5 tie after an odd digit.
                bool doInc = roundDigit > '5' ||
                             (roundDigit == '5' && (!sticky || ((digits[precision - 1] - '0') & 1) == 1));
                firstDigits = digits.Substring(0, precision).ToCharArray();
                if (doInc) {
                    int k = precision - 1;
                    while (k >= 0) {
                        if (firstDigits[k] == '9') {
                            firstDigits[k] = '0';
                            k--;
                        } else {
                            firstDigits[k]++;
                            break;
                        }
                    }

                    // A carry out of the leading digit means every kept digit was 9. The digits
                    // then become 1 followed by zeros, and the exponent grows by one.
                    if (k < 0) {
                        firstDigits[0] = '1';
                        R++;
                    }
                }
            } else {
                firstDigits = digits.PadRight(precision, '0').ToCharArray();
            }

            int trimmedLength = firstDigits.Length;
            while (trimmedLength > 1 && firstDigits[trimmedLength - 1] == '0') {
                trimmedLength--;
            }

            string mantissaDigits = new string(firstDigits, 0, trimmedLength);
            var sb = new System.Text.StringBuilder();
            if (neg) {
                sb.Append('-');
            }

            // Uses the same switch as C's %g: scientific notation when the exponent is below -4 or
            // at least the precision. For example 1e15 at precision 14 gives R = 15 and prints
            // "1e+15", with the exponent padded to two digits.
            if (R < -4 || R >= precision) {
                sb.Append(mantissaDigits[0]);
                if (mantissaDigits.Length > 1) {
                    sb.Append('.').Append(mantissaDigits, 1, mantissaDigits.Length - 1);
                }

                sb.Append('e').Append(R < 0 ? '-' : '+');
                int abs = Math.Abs(R);
                if (abs < 10) {
                    sb.Append('0');
                }

                sb.Append(abs.ToString(CultureInfo.InvariantCulture));
            } else if (R >= 0) {
                int intDigits = R + 1;
                if (mantissaDigits.Length <= intDigits) {
                    sb.Append(mantissaDigits).Append('0', intDigits - mantissaDigits.Length);
                } else {
                    sb.Append(mantissaDigits, 0, intDigits).Append('.')
                        .Append(mantissaDigits, intDigits, mantissaDigits.Length - intDigits);
                }
            } else {
                // Small magnitudes get -R - 1 zeros after the point; 0.5, with R = -1, gets none
                // and prints "0.5".
                sb.Append("0.").Append('0', -R - 1).Append(mantissaDigits);
            }

            return sb.ToString();
        }

        public bool Equals(LuaNumber other) {
            // 整数与浮点按数值比较
            if (IsInteger && other.IsInteger) {
                return _int == other._int;
            }

            return ToDouble() == other.ToDouble();
        }

        public override bool Equals(object obj) => obj is LuaNumber n && Equals(n);

        /// <summary>
        /// Hashing the double gives Int(2) and Float(2.0), which Equals treats as equal, the same
        /// hash code.
        /// </summary>
        public override int GetHashCode() => ToDouble().GetHashCode();

        /// <summary>Lua's tostring: integers in decimal, floats as <see cref="FloatToString"/>.</summary>
        public override string ToString() => IsInteger ? _int.ToString(CultureInfo.InvariantCulture) : FloatToString(_float);
    }
}
