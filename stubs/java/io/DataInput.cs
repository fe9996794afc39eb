// Replaces java.io.DataInput (Java class library): the big-endian typed reads that the code calls through it.
namespace java.io
{
    public interface DataInput
    {
        void readFully(byte[] b, int off, int len);
        int readInt();
        int readUnsignedShort();
    }
}
