// Replaces java.io.OutputStream (Java class library): a byte sink written one byte at a time or in blocks.
namespace java.io
{
    public abstract class OutputStream
    {
        /// <summary>Writes the low eight bits of b.</summary>
        public abstract void write(int b);

        public virtual void write(byte[] b)
        {
            write(b, 0, b.Length);
        }

        public virtual void write(byte[] b, int off, int len)
        {
            for (int i = 0; i < len; i++)
                write(b[off + i]);
        }

        public virtual void flush()
        {
        }

        public virtual void close()
        {
        }
    }
}
