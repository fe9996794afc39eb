// Replaces java.io.OutputStreamWriter (Java class library): encodes chars to a byte stream (UTF-8 unless
// an encoding is named).
namespace java.io
{
    public class OutputStreamWriter : Writer
    {
        public OutputStream mOut;
        public System.Text.Encoder mEncoder;
        public System.Text.Encoding mEncoding;

        public OutputStreamWriter(OutputStream output) : this(output, TextEncoding.Default)
        {
        }

        public OutputStreamWriter(OutputStream output, string charsetName) : this(output, TextEncoding.forName(charsetName))
        {
        }

        private OutputStreamWriter(OutputStream output, System.Text.Encoding encoding)
        {
            mOut = output;
            mEncoding = encoding;
            mEncoder = encoding.GetEncoder();
        }

        /// <summary>Encodes and hands the bytes straight on; a surrogate split across calls is kept
        /// by the encoder until its second half comes.</summary>
        public override void write(char[] cbuf, int off, int len)
        {
            byte[] bytes = new byte[mEncoding.GetMaxByteCount(len + 1)];
            int n = mEncoder.GetBytes(cbuf, off, len, bytes, 0, false);
            if (n > 0)
                mOut.write(bytes, 0, n);
        }

        public override void flush()
        {
            mOut.flush();
        }

        public override void close()
        {
            byte[] bytes = new byte[mEncoding.GetMaxByteCount(1)];
            int n = mEncoder.GetBytes(new char[0], 0, 0, bytes, 0, true);
            if (n > 0)
                mOut.write(bytes, 0, n);
            flush();
            mOut.close();
        }
    }
}
