// Replaces java.io.PrintStream (Java class library): prints text lines to a byte stream and records
// write failures for checkError() instead of throwing.
namespace java.io
{
    public class PrintStream : OutputStream
    {
        public OutputStream mOut;
        public bool mError;

        public PrintStream(OutputStream outStream)
        {
            mOut = outStream;
        }

        public override void write(int b)
        {
            try
            {
                mOut.write(b);
            }
            catch (IOException)
            {
                mError = true;
            }
        }

        public override void write(byte[] b, int off, int len)
        {
            try
            {
                mOut.write(b, off, len);
            }
            catch (IOException)
            {
                mError = true;
            }
        }

        public virtual void print(string s)
        {
            if (s == null)
                s = "null";
            byte[] b = TextEncoding.Default.GetBytes(s);
            write(b, 0, b.Length);
        }

        public virtual void print(object o)
        {
            print(o == null ? "null" : o.ToString());
        }

        public virtual void println(string s)
        {
            print(s);
            // Always "\n", where Java's println writes the line.separator property, and the text
            // and newline go out as two writes with no lock, where Java holds the stream's lock
            // for both.
            print("\n");
        }

        public virtual void println(object o)
        {
            println(o == null ? "null" : o.ToString());
        }

        public virtual void println()
        {
            print("\n");
        }

        public override void flush()
        {
            try
            {
                mOut.flush();
            }
            catch (IOException)
            {
                mError = true;
            }
        }

        public override void close()
        {
            try
            {
                mOut.close();
            }
            catch (IOException)
            {
                mError = true;
            }
        }

        /// <summary>Flushes, then tells whether any write, flush or close has failed.</summary>
        public virtual bool checkError()
        {
            if (mOut != null)
                flush();
            return mError;
        }
    }
}
