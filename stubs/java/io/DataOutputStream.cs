// Replaces java.io.DataOutputStream (Java class library): writes big-endian numbers and modified UTF-8
// strings with their two-byte length prefix to an underlying stream.
namespace java.io
{
    public class DataOutputStream : OutputStream
    {
        public OutputStream mOut;

        public DataOutputStream(OutputStream output)
        {
            mOut = output;
        }

        public override void write(int b)
        {
            mOut.write(b);
        }

        public override void write(byte[] b, int off, int len)
        {
            mOut.write(b, off, len);
        }

        public override void flush()
        {
            mOut.flush();
        }

        /// <summary>Flushes, then closes the underlying stream.</summary>
        public override void close()
        {
            try
            {
                flush();
            }
            finally
            {
                mOut.close();
            }
        }

        public virtual void writeByte(int v)
        {
            mOut.write(v & 0xFF);
        }

        public virtual void writeShort(int v)
        {
            mOut.write(new byte[] { (byte)(v >> 8), (byte)v }, 0, 2);
        }

        public virtual void writeInt(int v)
        {
            mOut.write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        public virtual void writeLong(long v)
        {
            writeInt((int)(v >> 32));
            writeInt((int)v);
        }

        public virtual void writeFloat(float v)
        {
            // BitConverter keeps a NaN's exact bits, as Java's floatToRawIntBits does; Java's
            // writeFloat uses floatToIntBits, which writes every NaN as 0x7fc00000.
            writeInt(System.BitConverter.ToInt32(System.BitConverter.GetBytes(v), 0));
        }

        /// <summary>Writes the modified UTF-8 length (two bytes) and bytes: U+0000 as two bytes,
        /// U+0001..U+007F as one, up to U+07FF as two, the rest as three. Over 65535 bytes throws
        /// UTFDataFormatException.</summary>
        public virtual void writeUTF(string str)
        {
            int utflen = 0;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                utflen += (c >= 0x0001 && c <= 0x007F) ? 1 : (c <= 0x07FF ? 2 : 3);
            }
            if (utflen > 65535)
                throw new UTFDataFormatException("encoded string too long: " + utflen + " bytes");
            byte[] bytes = new byte[utflen + 2];
            int n = 0;
            bytes[n++] = (byte)(utflen >> 8);
            bytes[n++] = (byte)utflen;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c >= 0x0001 && c <= 0x007F)
                {
                    bytes[n++] = (byte)c;
                }
                else if (c <= 0x07FF)
                {
                    bytes[n++] = (byte)(0xC0 | (c >> 6));
                    bytes[n++] = (byte)(0x80 | (c & 0x3F));
                }
                else
                {
                    bytes[n++] = (byte)(0xE0 | (c >> 12));
                    bytes[n++] = (byte)(0x80 | ((c >> 6) & 0x3F));
                    bytes[n++] = (byte)(0x80 | (c & 0x3F));
                }
            }
            mOut.write(bytes, 0, bytes.Length);
        }
    }
}
