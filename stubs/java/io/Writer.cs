// Replaces java.io.Writer (Java class library): a character sink.
namespace java.io
{
    public abstract class Writer
    {
        public abstract void write(char[] cbuf, int off, int len);

        public abstract void flush();

        public abstract void close();

        public virtual void write(char[] cbuf)
        {
            write(cbuf, 0, cbuf.Length);
        }

        /// <summary>Writes the low 16 bits of c as one char.</summary>
        public virtual void write(int c)
        {
            write(new char[] { (char)c }, 0, 1);
        }

        public virtual void write(string str)
        {
            write(str, 0, str.Length);
        }

        public virtual void write(string str, int off, int len)
        {
            write(str.ToCharArray(off, len), 0, len);
        }
    }
}
