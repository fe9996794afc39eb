// Replaces the converter's helpers for java.lang.System, Throwable, Math, Object, Class and the boxed numbers
// (SystemJava, ExceptionEx, MathJava, ObjectEx, TypeEx, IntegerEx, BoolEx, DoubleEx, NumberHelper).
namespace System
{
    public static class SystemJava
    {
        /// <summary>System.out: a PrintStream on standard output.</summary>
        public static java.io.PrintStream out2 = new java.io.PrintStream(new ConsoleOutputStream(Console.OpenStandardOutput()));

        /// <summary>Copies like Java's System.arraycopy (overlapping ranges in the same array included).</summary>
        public static void arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
        {
            if (src == null || dest == null)
                throw new java.lang.NullPointerException();
            if (srcPos < 0 || destPos < 0 || length < 0 || srcPos + length > src.Length || destPos + length > dest.Length)
                throw new java.lang.ArrayIndexOutOfBoundsException("arraycopy: last source index " + (srcPos + length) + " out of bounds");
            // Incompatible element types raise ArrayTypeMismatchException or InvalidCastException
            // from Array.Copy, where Java's System.arraycopy throws ArrayStoreException.
            Array.Copy(src, srcPos, dest, destPos, length);
        }

        /// <summary>new T[a][b]: a rows of b elements each.</summary>
        public static T[][] ArrayInit<T>(int a, int b)
        {
            // A negative size raises OverflowException here, where Java's new T[a][b] throws
            // NegativeArraySizeException.
            var rows = new T[a][];
            for (int i = 0; i < a; i++)
                rows[i] = new T[b];
            return rows;
        }

        /// <summary>Java's unsigned shift right (&gt;&gt;&gt;).</summary>
        public static int BitShiftRight(int value, int bits)
        {
            return (int)((uint)value >> bits);
        }

        public static long BitShiftRight(long value, int bits)
        {
            return (long)((ulong)value >> bits);
        }

        public static long currentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>A system property: the environment variable of that name, else null (no phone properties here).</summary>
        public static string getProperty(string key)
        {
            if (key == null)
                throw new java.lang.NullPointerException();
            return Environment.GetEnvironmentVariable(key);
        }

        private sealed class ConsoleOutputStream : java.io.OutputStream
        {
            private readonly IO.Stream mStream;

            internal ConsoleOutputStream(IO.Stream stream)
            {
                mStream = stream;
            }

            public override void write(int b)
            {
                mStream.WriteByte((byte)b);
            }

            public override void write(byte[] b, int off, int len)
            {
                mStream.Write(b, off, len);
            }

            public override void flush()
            {
                mStream.Flush();
            }
        }
    }

    public static class ExceptionEx
    {
        /// <summary>Throwable.getMessage: null for an exception made without a message (.NET then shows its default text).</summary>
        public static string getMessage(Exception e)
        {
            string message = e.Message;
            return message == "Exception of type '" + e.GetType().FullName + "' was thrown." ? null : message;
        }

        public static void printStackTrace(Exception e)
        {
            Console.Error.WriteLine(e.ToString());
        }
    }

    public static class MathJava
    {
        public static int abs(int a) { return a < 0 ? -a : a; }
        public static long abs(long a) { return a < 0 ? -a : a; }
        public static float abs(float a) { return Math.Abs(a); }
        public static double abs(double a) { return Math.Abs(a); }
        public static int min(int a, int b) { return Math.Min(a, b); }
        public static long min(long a, long b) { return Math.Min(a, b); }
        public static float min(float a, float b) { return Math.Min(a, b); }
        public static double min(double a, double b) { return Math.Min(a, b); }
        public static double ceil(double a) { return Math.Ceiling(a); }
        public static double floor(double a) { return Math.Floor(a); }
        public static double sqrt(double a) { return Math.Sqrt(a); }
        public static double sin(double a) { return Math.Sin(a); }
        public static double cos(double a) { return Math.Cos(a); }
        public static double tan(double a) { return Math.Tan(a); }
        public static double toRadians(double angdeg) { return angdeg / 180.0 * Math.PI; }
        public static double toDegrees(double angrad) { return angrad * 180.0 / Math.PI; }
    }

    public static class ObjectEx
    {
        public static java.lang.Class getClass(object obj)
        {
            if (obj == null)
                throw new java.lang.NullPointerException();
            return java.lang.Class.of(obj.GetType());
        }

        public static int hashCode(string s)
        {
            return StringEx.hashCode(s);
        }
    }

    public static class TypeEx
    {
        public static string getName(java.lang.Class c)
        {
            return c.getName();
        }

        public static java.io.InputStream getResourceAsStream(java.lang.Class c, string name)
        {
            return c.getResourceAsStream(name);
        }
    }

    public static class IntegerEx
    {
        public static int intValue(java.lang.Integer i)
        {
            return i.intValue();
        }
    }

    public static class BoolEx
    {
        public static bool booleanValue(bool b)
        {
            return b;
        }
    }

    public static class DoubleEx
    {
        public static double doubleValue(double d)
        {
            return d;
        }
    }

    public static class NumberHelper
    {
        /// <summary>Java's (byte) cast: keeps the low 8 bits.</summary>
        public static byte castToByte(int value)
        {
            // The C# byte is unsigned, so the low 8 bits read as 0 to 255. For example, 200 stays
            // 200, where Java's signed byte gives -56.
            return unchecked((byte)value);
        }
    }
}
