/*
 * Reads characters from an InputStream by widening each byte to a char, so bytes 0 to 255 become
 * U+0000 to U+00FF with no decoding. The other Reader operations pass straight through to the
 * wrapped stream.
 */
using java.io;

namespace onyx.ftp.server
{
    public class InputStreamReaderAscii : java.io.Reader
    {
        public java.io.InputStream mIstr;
        public byte[] buffer;
        
        private void initMembers()
        {
            buffer = new byte[2048];
        }

        public InputStreamReaderAscii(java.io.InputStream istr)
        {
            initMembers();
            mIstr = istr;
        }
        /// <summary>
        /// Returns the raw byte value, or -1 at end of stream, without conversion.
        /// </summary>
        public override int read()
        {
            return mIstr.read();
        }

        public override int read(char[] buff)
        {
            return read(buff, 0, buff.Length);
        }

        /// <summary>
        /// The scratch buffer starts at 2048 bytes and grows to buff.Length when buff is larger. A
        /// return of -1 leaves buff untouched because the copy loop does not run.
        /// </summary>
        public override int read(char[] buff, int off, int len)
        {
            if (buffer.Length < buff.Length) buffer = new byte[buff.Length];
            int read = mIstr.read(buffer, 0, len);
            for(int i = 0; i < read; ++i)
            {
                buff[off + i] = (char)(buffer[i]);
            }
            return read;
        }

        public override long skip(long n)
        {
            return mIstr.skip(n);
        }

        public override bool ready()
        {
            return mIstr.available() > 0;
        }

        public override void close()
        {
            mIstr.close();
        }

        public override void mark(int readAheadLimit)
        {
            mIstr.mark(readAheadLimit);
        }

        public override void reset()
        {
            mIstr.reset();
        }

        public override bool markSupported()
        {
            return mIstr.markSupported();
        }
    }
}
