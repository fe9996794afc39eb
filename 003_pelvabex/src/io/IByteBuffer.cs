/*
 * Declares a readable byte source with a length, a position, skipping and an end test.
 */
namespace pelvabex.io {
    public interface IByteBuffer {
        int getLength();
        int readBytes(byte[] dst, int offset, int len);
        void skip(int count);
        int getPosition();
        bool isEndOfBuffer();
    }
}
