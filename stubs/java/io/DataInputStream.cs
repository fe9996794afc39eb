// Replaces java.io.DataInputStream (Java class library): reads big-endian numbers and modified UTF-8
// strings with their two-byte length prefix from an underlying stream.
namespace java.io
{
    public class DataInputStream : InputStream, DataInput
    {
        public InputStream mIn;

        public DataInputStream(InputStream input)
        {
            mIn = input;
        }

        public override int read()
        {
            return mIn.read();
        }

        public override int read(byte[] b)
        {
            return mIn.read(b, 0, b.Length);
        }

        public override int read(byte[] b, int off, int len)
        {
            return mIn.read(b, off, len);
        }

        public override long skip(long n)
        {
            return mIn.skip(n);
        }

        public override int available()
        {
            return mIn.available();
        }

        public override void close()
        {
            mIn.close();
        }

        public override void mark(int readlimit)
        {
            mIn.mark(readlimit);
        }

        public override void reset()
        {
            mIn.reset();
        }

        public override bool markSupported()
        {
            return mIn.markSupported();
        }

        public virtual void readFully(byte[] b)
        {
            readFully(b, 0, b.Length);
        }

        /// <summary>Reads exactly len bytes; throws EOFException if the stream ends first.</summary>
        public virtual void readFully(byte[] b, int off, int len)
        {
            // A negative len returns without reading anything, where Java's readFully throws
            // IndexOutOfBoundsException.
            int n = 0;
            while (n < len)
            {
                int count = mIn.read(b, off + n, len - n);
                if (count < 0)
                    throw new EOFException();
                n += count;
            }
        }

        private int readByteOrEof()
        {
            int c = mIn.read();
            if (c < 0)
                throw new EOFException();
            return c;
        }

        public virtual sbyte readByte()
        {
            return (sbyte)readByteOrEof();
        }

        public virtual int readUnsignedByte()
        {
            return readByteOrEof();
        }

        public virtual short readShort()
        {
            return (short)readUnsignedShort();
        }

        public virtual int readUnsignedShort()
        {
            int b1 = readByteOrEof();
            int b2 = readByteOrEof();
            return (b1 << 8) | b2;
        }

        public virtual int readInt()
        {
            int b1 = readByteOrEof();
            int b2 = readByteOrEof();
            int b3 = readByteOrEof();
            int b4 = readByteOrEof();
            return (b1 << 24) | (b2 << 16) | (b3 << 8) | b4;
        }

        public virtual long readLong()
        {
            long high = readInt();
            long low = readInt() & 0xFFFFFFFFL;
            return (high << 32) | low;
        }

        public virtual float readFloat()
        {
            return System.BitConverter.ToSingle(System.BitConverter.GetBytes(readInt()), 0);
        }

        public virtual string readUTF()
        {
            return readUTF(this);
        }

        /// <summary>Reads a two-byte length, then that many bytes of modified UTF-8 (one-, two- and
        /// three-byte forms); a malformed byte sequence throws UTFDataFormatException.</summary>
        public static string readUTF(DataInput input)
        {
            int utflen = input.readUnsignedShort();
            byte[] bytes = new byte[utflen];
            input.readFully(bytes, 0, utflen);
            char[] chars = new char[utflen];
            int count = 0;
            int n = 0;
            while (count < utflen)
            {
                int c = bytes[count];
                if (c < 0x80)
                {
                    chars[n++] = (char)c;
                    count++;
                }
                else if ((c & 0xE0) == 0xC0)
                {
                    if (count + 2 > utflen)
                        throw new UTFDataFormatException("malformed input: partial character at end");
                    int c2 = bytes[count + 1];
                    if ((c2 & 0xC0) != 0x80)
                        throw new UTFDataFormatException("malformed input around byte " + (count + 1));
                    chars[n++] = (char)(((c & 0x1F) << 6) | (c2 & 0x3F));
                    count += 2;
                }
                else if ((c & 0xF0) == 0xE0)
                {
                    if (count + 3 > utflen)
                        throw new UTFDataFormatException("malformed input: partial character at end");
                    int c2 = bytes[count + 1];
                    int c3 = bytes[count + 2];
                    if ((c2 & 0xC0) != 0x80 || (c3 & 0xC0) != 0x80)
                        throw new UTFDataFormatException("malformed input around byte " + (count + 2));
                    chars[n++] = (char)(((c & 0x0F) << 12) | ((c2 & 0x3F) << 6) | (c3 & 0x3F));
                    count += 3;
                }
                else
                {
                    throw new UTFDataFormatException("malformed input around byte " + count);
                }
            }
            return new string(chars, 0, n);
        }
    }
}
