// Replaces java.io.InputStream (Java class library): a byte source read one byte at a time or in blocks.
namespace java.io
{
    public abstract class InputStream
    {
        /// <summary>Next byte 0..255, or -1 at end of stream.</summary>
        public abstract int read();

        public virtual int read(byte[] b)
        {
            return read(b, 0, b.Length);
        }

        /// <summary>Reads at least one byte unless at end (-1); stops early at end of stream.</summary>
        public virtual int read(byte[] b, int off, int len)
        {
            if (len == 0)
                return 0;
            int c = read();
            if (c == -1)
                return -1;
            b[off] = (byte)c;
            int i = 1;
            for (; i < len; i++)
            {
                c = read();
                if (c == -1)
                    break;
                b[off + i] = (byte)c;
            }
            return i;
        }

        public virtual long skip(long n)
        {
            long skipped = 0;
            while (skipped < n && read() != -1)
                skipped++;
            return skipped;
        }

        public virtual int available()
        {
            return 0;
        }

        public virtual void close()
        {
        }

        public virtual void mark(int readlimit)
        {
        }

        public virtual void reset()
        {
            throw new IOException("mark/reset not supported");
        }

        public virtual bool markSupported()
        {
            return false;
        }
    }
}
