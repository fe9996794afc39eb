/*
 * Wraps System.Numerics.BigInteger in a Java-style big integer for RSA work: each operation
 * unwraps mValue, computes with System.Numerics and wraps a new instance, so values are never
 * changed in place. The constructors and toByteArray reverse byte order, since System.Numerics
 * reads and writes little-endian bytes.
 */
using N = System.Numerics.BigInteger;

namespace pelvabex.crypto
{
    /// <summary>
    /// Java's BigInteger for the RSA engine, handing the arithmetic to System.Numerics.BigInteger.
    /// Byte arrays are big-endian two's complement as in Java.
    /// </summary>
    public class BigInteger : java.lang.ObjectJava
    {
        public N mValue;

        public BigInteger(N value)
        {
            mValue = value;
        }

        /// <summary>signum -1, 0 or 1 and the big-endian magnitude</summary>
        public BigInteger(int signum, byte[] magnitude)
        {
            // The extra top byte stays zero so System.Numerics reads a non-negative number:
            // magnitude {0x80} becomes {0x80,0x00}, which is 128 rather than -128.
            byte[] le = new byte[magnitude.Length + 1];
            for (int i = 0; i < magnitude.Length; i++)
            {
                le[i] = magnitude[magnitude.Length - 1 - i];
            }
            N v = new N(le);
            // Signum 0 is accepted only with a zero magnitude; signum 1 with a zero magnitude
            // still gives zero.
            if (signum < -1 || signum > 1 || (signum == 0 && !v.IsZero))
            {
                throw new java.lang.NumberFormatException("signum-magnitude mismatch");
            }
            mValue = signum < 0 ? -v : v;
        }

        public BigInteger(string value, int radix)
        {
            string s = value.Trim();
            // Only one leading sign is stripped, so "-" or "+" alone leaves an empty string and
            // throws below.
            bool neg = s.StartsWith("-");
            if (neg || s.StartsWith("+"))
            {
                s = s.Substring(1);
            }
            if (s.Length == 0)
            {
                throw new java.lang.NumberFormatException("Zero length BigInteger");
            }
            N v = N.Zero;
            for (int i = 0; i < s.Length; i++)
            {
                // The digit's position in the table is its value, and anything at or past radix is
                // rejected: "ff" in radix 16 gives 15*16+15 = 255.
                int d = "0123456789abcdefghijklmnopqrstuvwxyz".IndexOf(System.Char.ToLowerInvariant(s[i]));
                if (d < 0 || d >= radix)
                {
                    throw new java.lang.NumberFormatException("Illegal digit: " + s[i]);
                }
                v = v * radix + d;
            }
            mValue = neg ? -v : v;
        }

        public virtual BigInteger add(BigInteger o) { return new BigInteger(mValue + o.mValue); }
        public virtual BigInteger subtract(BigInteger o) { return new BigInteger(mValue - o.mValue); }
        public virtual BigInteger multiply(BigInteger o) { return new BigInteger(mValue * o.mValue); }

        /// <summary>remainder with the sign of this value, as Java's remainder</summary>
        public virtual BigInteger remainder(BigInteger o) { return new BigInteger(N.Remainder(mValue, o.mValue)); }

        /// <summary>the non-negative residue, as Java's mod</summary>
        public virtual BigInteger mod(BigInteger m)
        {
            if (m.mValue.Sign <= 0)
            {
                throw new System.ArithmeticException("BigInteger: modulus not positive");
            }
            // Remainder takes the dividend's sign, so a negative remainder is shifted up once: -7
            // mod 5 gives -2, then 3.
            N r = N.Remainder(mValue, m.mValue);
            return new BigInteger(r.Sign < 0 ? r + m.mValue : r);
        }

        public virtual BigInteger modPow(BigInteger exponent, BigInteger m)
        {
            if (m.mValue.Sign <= 0)
            {
                throw new System.ArithmeticException("BigInteger: modulus not positive");
            }
            // The base is reduced with mod first, so a negative base still yields a residue in [0,
            // m).
            N r = N.ModPow(mod(m).mValue, exponent.mValue, m.mValue);
            return new BigInteger(r);
        }

        public virtual int compareTo(BigInteger o) { return mValue.CompareTo(o.mValue); }

        /// <summary>bits of the minimal two's complement form without the sign bit</summary>
        public virtual int bitLength()
        {
            // A negative value v is measured as -v-1: -1 gives 0 bits and -129 gives 8, as does
            // 255.
            N v = mValue.Sign < 0 ? -mValue - 1 : mValue;
            int bits = 0;
            while (!v.IsZero)
            {
                v >>= 1;
                bits++;
            }
            return bits;
        }

        public virtual byte[] toByteArray()
        {
            // System.Numerics yields minimal little-endian two's complement, reversed here, so 128
            // becomes {0x00,0x80} with a leading zero sign byte.
            byte[] le = mValue.ToByteArray();
            byte[] be = new byte[le.Length];
            for (int i = 0; i < le.Length; i++)
            {
                be[i] = le[le.Length - 1 - i];
            }
            return be;
        }

        public override bool Equals(object o)
        {
            // Equality compares the numeric values, which agrees with GetHashCode below.
            return o is BigInteger && ((BigInteger)o).mValue.Equals(mValue);
        }

        public override int GetHashCode()
        {
            return mValue.GetHashCode();
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }
}
