// Replaces java.io.Reader (Java class library): a character source.
namespace java.io
{
    public abstract class Reader
    {
        /// <summary>Reads up to len chars; -1 at end of stream.</summary>
        public abstract int read(char[] cbuf, int off, int len);

        public abstract void close();

        /// <summary>Next char, or -1 at end of stream.</summary>
        public virtual int read()
        {
            char[] one = new char[1];
            return (read(one, 0, 1) == -1) ? -1 : one[0];
        }

        public virtual int read(char[] cbuf)
        {
            return read(cbuf, 0, cbuf.Length);
        }

        public virtual long skip(long n)
        {
            long skipped = 0;
            while (skipped < n && read() != -1)
                skipped++;
            return skipped;
        }

        public virtual bool ready()
        {
            return false;
        }

        public virtual bool markSupported()
        {
            return false;
        }

        public virtual void mark(int readAheadLimit)
        {
            throw new IOException("mark() not supported");
        }

        public virtual void reset()
        {
            throw new IOException("reset() not supported");
        }
    }
}
