// Replaces java.io.ByteArrayInputStream (Java class library): reads from a byte array, with mark/reset.
namespace java.io
{
    public class ByteArrayInputStream : InputStream
    {
        public byte[] mBuf;
        public int mPos;
        public int mMark;
        public int mCount;

        public ByteArrayInputStream(byte[] buf) : this(buf, 0, buf.Length)
        {
        }

        public ByteArrayInputStream(byte[] buf, int offset, int length)
        {
            mBuf = buf;
            mPos = offset;
            mMark = offset;
            mCount = System.Math.Min(offset + length, buf.Length);
        }

        public override int read()
        {
            return (mPos < mCount) ? mBuf[mPos++] : -1;
        }

        /// <summary>
        /// Out-of-range off or len gives .NET's ArgumentException from Array.Copy, not Java's
        /// IndexOutOfBoundsException.
        /// </summary>
        public override int read(byte[] b, int off, int len)
        {
            if (mPos >= mCount)
                return -1;
            int n = System.Math.Min(len, mCount - mPos);
            if (n <= 0)
                return 0;
            System.Array.Copy(mBuf, mPos, b, off, n);
            mPos += n;
            return n;
        }

        public override long skip(long n)
        {
            long k = System.Math.Min(n, mCount - mPos);
            if (k < 0)
                k = 0;
            mPos += (int)k;
            return k;
        }

        public override int available()
        {
            return mCount - mPos;
        }

        public override bool markSupported()
        {
            return true;
        }

        public override void mark(int readAheadLimit)
        {
            mMark = mPos;
        }

        public override void reset()
        {
            mPos = mMark;
        }
    }
}
