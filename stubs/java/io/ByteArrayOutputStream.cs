// Replaces java.io.ByteArrayOutputStream (Java class library): collects written bytes in a growing array.
namespace java.io
{
    public class ByteArrayOutputStream : OutputStream
    {
        public byte[] mBuf;
        public int mCount;

        public ByteArrayOutputStream() : this(32)
        {
        }

        public ByteArrayOutputStream(int size)
        {
            // A negative size throws OverflowException from the array allocation, where Java's
            // constructor throws IllegalArgumentException.
            mBuf = new byte[size];
        }

        private void ensureCapacity(int needed)
        {
            if (needed > mBuf.Length)
            {
                byte[] grown = new byte[System.Math.Max(mBuf.Length * 2, needed)];
                System.Array.Copy(mBuf, grown, mCount);
                mBuf = grown;
            }
        }

        public override void write(int b)
        {
            ensureCapacity(mCount + 1);
            mBuf[mCount++] = (byte)b;
        }

        public override void write(byte[] b, int off, int len)
        {
            ensureCapacity(mCount + len);
            System.Array.Copy(b, off, mBuf, mCount, len);
            mCount += len;
        }

        public virtual byte[] toByteArray()
        {
            byte[] result = new byte[mCount];
            System.Array.Copy(mBuf, result, mCount);
            return result;
        }

        public virtual int size()
        {
            return mCount;
        }

        public virtual void reset()
        {
            mCount = 0;
        }
    }
}
