// Replaces java.io.InputStreamReader (Java class library): decodes a byte stream to chars (UTF-8 unless
// an encoding is named).
namespace java.io
{
    public class InputStreamReader : Reader
    {
        public InputStream mIn;
        public System.Text.Decoder mDecoder;
        public byte[] mBytes = new byte[8192];
        public char[] mPending;
        public int mPendingPos;
        public int mPendingCount;
        public bool mEof;

        public InputStreamReader(InputStream input) : this(input, TextEncoding.Default)
        {
        }

        public InputStreamReader(InputStream input, string charsetName) : this(input, TextEncoding.forName(charsetName))
        {
        }

        private InputStreamReader(InputStream input, System.Text.Encoding encoding)
        {
            mIn = input;
            mDecoder = encoding.GetDecoder();
            mPending = new char[encoding.GetMaxCharCount(mBytes.Length) + 2];
        }

        /// <summary>Decodes the next block of bytes into mPending; false at end of stream.</summary>
        private bool fill()
        {
            while (mPendingPos >= mPendingCount)
            {
                if (mEof)
                    return false;
                int n = mIn.read(mBytes, 0, mBytes.Length);
                mPendingPos = 0;
                if (n < 0)
                {
                    mEof = true;
                    mPendingCount = mDecoder.GetChars(mBytes, 0, 0, mPending, 0, true);
                }
                else
                {
                    mPendingCount = mDecoder.GetChars(mBytes, 0, n, mPending, 0, false);
                }
            }
            return true;
        }

        public override int read()
        {
            if (!fill())
                return -1;
            return mPending[mPendingPos++];
        }

        public override int read(char[] cbuf, int off, int len)
        {
            if (len == 0)
                return 0;
            if (!fill())
                return -1;
            int n = System.Math.Min(len, mPendingCount - mPendingPos);
            System.Array.Copy(mPending, mPendingPos, cbuf, off, n);
            mPendingPos += n;
            return n;
        }

        public override bool ready()
        {
            return mPendingPos < mPendingCount || mIn.available() > 0;
        }

        public override void close()
        {
            // Only the underlying stream is closed; later reads still go to it, where a closed
            // Java reader throws IOException "Stream closed".
            mIn.close();
        }
    }
}
