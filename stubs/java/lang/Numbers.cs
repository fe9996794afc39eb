// Replaces java.lang.Number, Integer, Long and the converter's static number helpers (IntegerJava, DoubleJava,
// FloatJava, ShortJava, ByteJava, BooleanJava, CharacterJava) with Java's parsing rules and text forms.
using System.Globalization;

namespace java.lang
{
    /// <summary>
    /// Unlike Java's Number, there is no longValue, shortValue or byteValue, and floatValue is not
    /// abstract but narrows doubleValue.
    /// </summary>
    public abstract class Number : ObjectJava
    {
        public abstract int intValue();
        public abstract double doubleValue();

        public virtual float floatValue()
        {
            return (float)doubleValue();
        }
    }

    public sealed class Integer : Number
    {
        public const int MIN_VALUE = int.MinValue;
        public const int MAX_VALUE = int.MaxValue;

        private readonly int mValue;

        public Integer(int value)
        {
            mValue = value;
        }

        /// <summary>
        /// A new object every time, unlike Java's boxing, which reuses Integer objects from -128 to
        /// 127, so reference equality of equal values can differ from Java.
        /// </summary>
        public static implicit operator Integer(int value)
        {
            return new Integer(value);
        }

        public override int intValue() { return mValue; }
        public override double doubleValue() { return mValue; }

        public override bool Equals(object obj)
        {
            return obj is Integer other && other.mValue == mValue;
        }

        public override int GetHashCode()
        {
            return mValue;
        }

        public override string ToString()
        {
            return mValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public sealed class Long : Number
    {
        public const long MIN_VALUE = long.MinValue;
        public const long MAX_VALUE = long.MaxValue;

        private readonly long mValue;

        public Long(long value)
        {
            mValue = value;
        }

        public static implicit operator Long(long value)
        {
            return new Long(value);
        }

        public static long parseLong(string s)
        {
            return parseLong(s, 10);
        }

        public static long parseLong(string s, int radix)
        {
            return NumberParser.parse(s, radix, long.MinValue, long.MaxValue);
        }

        public static long valueOf(string s)
        {
            return parseLong(s);
        }

        public override int intValue() { return (int)mValue; }
        public override double doubleValue() { return mValue; }

        public override bool Equals(object obj)
        {
            return obj is Long other && other.mValue == mValue;
        }

        public override int GetHashCode()
        {
            return (int)(mValue ^ (long)((ulong)mValue >> 32));
        }

        public override string ToString()
        {
            return mValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Java's integer parsing: optional sign, digits of the radix only, overflow rejected.</summary>
    internal static class NumberParser
    {
        internal static long parse(string s, int radix, long min, long max)
        {
            if (s == null)
                throw new NumberFormatException("null");
            if (radix < 2 || radix > 36)
                throw new NumberFormatException("radix " + radix + " out of range");
            int len = s.Length;
            if (len == 0)
                throw NumberFormatException.forInput(s);
            int i = 0;
            bool neg = false;
            if (s[0] == '-' || s[0] == '+')
            {
                neg = s[0] == '-';
                i = 1;
                if (len == 1)
                    throw NumberFormatException.forInput(s);
            }
            // accumulate negatively so that MIN_VALUE fits
            long limit = neg ? min : -max;
            long result = 0;
            long multmin = limit / radix;
            for (; i < len; i++)
            {
                int d = CharacterJava.digit(s[i], radix);
                if (d < 0 || result < multmin)
                    throw NumberFormatException.forInput(s);
                result *= radix;
                if (result < limit + d)
                    throw NumberFormatException.forInput(s);
                result -= d;
            }
            return neg ? result : -result;
        }

        /// <summary>Java's Double.parseDouble: surrounding blanks trimmed, optional d/f suffix, NaN and Infinity.</summary>
        internal static double parseDouble(string s)
        {
            if (s == null)
                throw new NullPointerException();
            string t = System.StringEx.trim(s);
            string body = t;
            if (body.Length > 0)
            {
                char last = body[body.Length - 1];
                if (last == 'd' || last == 'D' || last == 'f' || last == 'F')
                    body = body.Substring(0, body.Length - 1);
            }
            string unsigned = body.StartsWith("+", System.StringComparison.Ordinal) || body.StartsWith("-", System.StringComparison.Ordinal) ? body.Substring(1) : body;
            if (unsigned == "NaN") return double.NaN;
            if (unsigned == "Infinity") return body[0] == '-' ? double.NegativeInfinity : double.PositiveInfinity;
            bool ok = unsigned.Length > 0 && (char.IsDigit(unsigned[0]) || unsigned[0] == '.');
            foreach (char c in unsigned)
            {
                if (!(c >= '0' && c <= '9') && c != '.' && c != 'e' && c != 'E' && c != '+' && c != '-')
                    ok = false;
            }
            double d;
            if (!ok || !double.TryParse(body, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out d))
                throw NumberFormatException.forInput(s);
            return d;
        }
    }

    public static class IntegerJava
    {
        public const int MIN_VALUE = int.MinValue;
        public const int MAX_VALUE = int.MaxValue;

        public static int parseInt(string s)
        {
            return parseInt(s, 10);
        }

        public static int parseInt(string s, int radix)
        {
            return (int)NumberParser.parse(s, radix, int.MinValue, int.MaxValue);
        }

        public static Integer valueOf(string s)
        {
            return new Integer(parseInt(s));
        }

        public static Integer valueOf(int i)
        {
            return new Integer(i);
        }

        public static string ToString(int i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public static string toString(int i)
        {
            return ToString(i);
        }

        public static string toHexString(int i)
        {
            return ((uint)i).ToString("x", CultureInfo.InvariantCulture);
        }

        public static string toBinaryString(int i)
        {
            return System.Convert.ToString(i, 2);
        }
    }

    public static class DoubleJava
    {
        public const double MAX_VALUE = double.MaxValue;
        public const double MIN_VALUE = double.Epsilon;
        public const double NaN = double.NaN;

        public static bool isNaN(double v)
        {
            return double.IsNaN(v);
        }

        public static double parseDouble(string s)
        {
            return NumberParser.parseDouble(s);
        }

        public static double valueOf(string s)
        {
            return NumberParser.parseDouble(s);
        }

        public static double longBitsToDouble(long bits)
        {
            return System.BitConverter.Int64BitsToDouble(bits);
        }

        public static string ToString(double d)
        {
            return JavaText.ofDouble(d);
        }

        public static string toString(double d)
        {
            return JavaText.ofDouble(d);
        }
    }

    public static class FloatJava
    {
        public const float MAX_VALUE = float.MaxValue;
        public const float NaN = float.NaN;

        public static bool isNaN(float v)
        {
            return float.IsNaN(v);
        }

        public static float parseFloat(string s)
        {
            // Parses to double, then narrows, where Java rounds straight to float, so rare halfway
            // inputs can land one float step off.
            return (float)NumberParser.parseDouble(s);
        }

        public static float valueOf(string s)
        {
            return parseFloat(s);
        }

        public static string ToString(float f)
        {
            return JavaText.ofFloat(f);
        }
    }

    public static class ShortJava
    {
        public static short parseShort(string s)
        {
            // Out-of-range values throw with the "For input string" message, while Java's
            // parseShort reports "Value out of range".
            return (short)NumberParser.parse(s, 10, short.MinValue, short.MaxValue);
        }
    }

    /// <summary>Holds nothing the code calls; named by a using alias only.</summary>
    public static class ByteJava
    {
    }

    public static class BooleanJava
    {
        /// <summary>new Boolean(b): the converter keeps the value as a (boxed) bool.</summary>
        public static bool createBoolean(bool value)
        {
            return value;
        }
    }

    public static class CharacterJava
    {
        public static char toLowerCase(char c)
        {
            return char.ToLowerInvariant(c);
        }

        public static char toUpperCase(char c)
        {
            return char.ToUpperInvariant(c);
        }

        /// <summary>Character.digit: the value of c in the radix, or -1.</summary>
        public static int digit(char c, int radix)
        {
            // The radix is not checked (radix 1 still maps '0' to 0, where Java gives -1), and
            // fullwidth Latin letters give -1 instead of 10 to 35.
            int d;
            if (c >= '0' && c <= '9') d = c - '0';
            else if (c >= 'a' && c <= 'z') d = c - 'a' + 10;
            else if (c >= 'A' && c <= 'Z') d = c - 'A' + 10;
            else if (char.IsDigit(c)) d = (int)char.GetNumericValue(c);
            else return -1;
            return d < radix ? d : -1;
        }
    }
}
