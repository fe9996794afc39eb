// Replaces java.lang.StringBuffer (synchronized, as in Java) on top of System.Text.StringBuilder.
using System.Text;

namespace java.lang
{
    public class StringBuffer : ObjectJava
    {
        private readonly StringBuilder mSb;

        public StringBuffer()
        {
            mSb = new StringBuilder(16);
        }

        public StringBuffer(int capacity)
        {
            if (capacity < 0) throw new NegativeArraySizeException();
            mSb = new StringBuilder(capacity);
        }

        public StringBuffer(string str)
        {
            if (str == null) throw new NullPointerException();
            mSb = new StringBuilder(str, str.Length + 16);
        }

        public virtual StringBuffer append(string str)
        {
            lock (this) mSb.Append(str ?? "null");
            return this;
        }

        public virtual StringBuffer append(object obj)
        {
            string s = JavaText.ofObject(obj);
            lock (this) mSb.Append(s);
            return this;
        }

        public virtual StringBuffer append(StringBuffer sb)
        {
            return append(sb == null ? "null" : sb.ToString());
        }

        public virtual StringBuffer append(char c)
        {
            lock (this) mSb.Append(c);
            return this;
        }

        public virtual StringBuffer append(char[] str)
        {
            // A null array appends nothing here, since StringBuilder ignores it, where Java throws
            // NullPointerException.
            lock (this) mSb.Append(str);
            return this;
        }

        public virtual StringBuffer append(char[] str, int offset, int len)
        {
            // A bad offset or len makes StringBuilder throw ArgumentOutOfRangeException rather
            // than Java's IndexOutOfBoundsException, and a null array with a nonzero len throws
            // ArgumentNullException rather than NullPointerException.
            lock (this) mSb.Append(str, offset, len);
            return this;
        }

        public virtual StringBuffer append(int i)
        {
            lock (this) mSb.Append(i.ToString(JavaText.Inv));
            return this;
        }

        public virtual StringBuffer append(long l)
        {
            lock (this) mSb.Append(l.ToString(JavaText.Inv));
            return this;
        }

        public virtual StringBuffer append(float f)
        {
            return append(JavaText.ofFloat(f));
        }

        public virtual StringBuffer append(double d)
        {
            return append(JavaText.ofDouble(d));
        }

        public virtual StringBuffer append(bool b)
        {
            return append(b ? "true" : "false");
        }

        public virtual int Length()
        {
            lock (this) return mSb.Length;
        }

        public virtual int length()
        {
            return Length();
        }

        public virtual char charAt(int index)
        {
            lock (this)
            {
                check(index, mSb.Length);
                return mSb[index];
            }
        }

        public virtual void setCharAt(int index, char ch)
        {
            lock (this)
            {
                check(index, mSb.Length);
                mSb[index] = ch;
            }
        }

        /// <summary>Truncates, or pads with '\0' characters, as in Java.</summary>
        public virtual void setLength(int newLength)
        {
            lock (this)
            {
                if (newLength < 0) throw new StringIndexOutOfBoundsException(newLength);
                if (newLength <= mSb.Length)
                    mSb.Length = newLength;
                else
                    mSb.Append('\0', newLength - mSb.Length);
            }
        }

        public virtual StringBuffer deleteCharAt(int index)
        {
            lock (this)
            {
                check(index, mSb.Length);
                mSb.Remove(index, 1);
            }
            return this;
        }

        /// <summary>Removes [start, end); an end past the length stops at the length.</summary>
        public virtual StringBuffer delete(int start, int end)
        {
            lock (this)
            {
                int len = mSb.Length;
                if (end > len) end = len;
                if (start < 0 || start > end) throw new StringIndexOutOfBoundsException();
                mSb.Remove(start, end - start);
            }
            return this;
        }

        public virtual StringBuffer insert(int offset, string str)
        {
            lock (this)
            {
                if (offset < 0 || offset > mSb.Length) throw new StringIndexOutOfBoundsException(offset);
                mSb.Insert(offset, str ?? "null");
            }
            return this;
        }

        public virtual StringBuffer insert(int offset, char c)
        {
            return insert(offset, c.ToString());
        }

        public virtual StringBuffer insert(int offset, int i)
        {
            return insert(offset, i.ToString(JavaText.Inv));
        }

        public virtual StringBuffer insert(int offset, long l)
        {
            return insert(offset, l.ToString(JavaText.Inv));
        }

        public virtual StringBuffer insert(int offset, object obj)
        {
            return insert(offset, JavaText.ofObject(obj));
        }

        public override string ToString()
        {
            lock (this) return mSb.ToString();
        }

        private static void check(int index, int length)
        {
            if (index < 0 || index >= length) throw new StringIndexOutOfBoundsException(index);
        }
    }

    public class StringIndexOutOfBoundsException : IndexOutOfBoundsException
    {
        public StringIndexOutOfBoundsException() { }
        public StringIndexOutOfBoundsException(string message) : base(message) { }
        public StringIndexOutOfBoundsException(int index) : base("String index out of range: " + index) { }
    }

    public class NegativeArraySizeException : RuntimeException
    {
        public NegativeArraySizeException() { }
    }
}
