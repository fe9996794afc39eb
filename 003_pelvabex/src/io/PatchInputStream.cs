/*
 * Reads through the base FileInputStream while rewriting the first four bytes of the stream. In
 * MODE_PATCH those bytes are replaced by the values in JPG_PATCH; in MODE_XOR each is XORed with
 * the matching JPG_PATCH_XOR value. The pos field counts how many of the four have been handled,
 * so single-byte and block reads together change each position once. readFully instead patches the
 * first four entries of the array it returns.
 */
using java.io;
using java.lang;
using pelvabex.util;
using pelvabex.io;

namespace pelvabex.io
{
    public class PatchInputStream : FileInputStream
    {
        public static int[] JPG_PATCH = {0xFF, 0xD8, 0xFF, 0xE0};
        /// <summary>
        /// A stored byte XORed with its key gives the JPG_PATCH byte; for the first one, 0x55 ^
        /// 0xAA = 0xFF, as the inline note shows.
        /// </summary>
        public static int[] JPG_PATCH_XOR = {0xAA /*0xFF xor 0x55 */, 0xEA /*0xD8 xor 0x32*/, 0x10 /*0xFF xor 0xEF*/, 0x15 /*0xE0 xor 0xF5*/};
        public int pos;
        public int mMode;
        public const int MODE_PATCH = 0;
        public const int MODE_XOR = 1;

        private void initMembers()
        {
            pos = 0;
        }

        /**
         * Compatibility only with xor-pached files, due to an error with a wrong patching
         */
        public static void patchXor(byte[] data)
        {
            // Arrays shorter than four bytes are returned unchanged.
            if (data.Length < JPG_PATCH_XOR.Length) return;
            data[0] = (byte)(data[0] ^ JPG_PATCH_XOR[0]);
            data[1] = (byte)(data[1] ^ JPG_PATCH_XOR[1]);
            data[2] = (byte)(data[2] ^ JPG_PATCH_XOR[2]);
            data[3] = (byte)(data[3] ^ JPG_PATCH_XOR[3]);
            return;
        }

        public static void patchDirect(byte[] data)
        {
            if (data.Length < JPG_PATCH_XOR.Length) return;
            data[0] = (byte)JPG_PATCH[0];
            data[1] = (byte)JPG_PATCH[1];
            data[2] = (byte)JPG_PATCH[2];
            data[3] = (byte)JPG_PATCH[3];
            return;
        }

        public PatchInputStream(int mode)
        {
            initMembers();
            mMode = mode;
        }

        public override int read()
        {
            // mByteCount and mLimit belong to the base stream; once the limit is reached, -1 is
            // returned without reading.
            if (mByteCount < mLimit)
            {
                int readInt = mIs.read();
                if (readInt == -1) return readInt;

                if (mMode == MODE_XOR)
                {
                    if (pos < JPG_PATCH_XOR.Length)
                    {
                        // Only the first four bytes of the stream change, and pos stops the
                        // patching after that.
                        readInt = readInt ^ JPG_PATCH_XOR[pos++];
                    }
                }
                else
                {
                    if (pos < JPG_PATCH.Length)
                    {
                        readInt = JPG_PATCH[pos++];
                    }
                }

                mByteCount++;
                return readInt;
            }
            else
            {
                return -1;
            }
        }

        public override int read(byte[] b, int off, int len)
        {
            if (mByteCount < mLimit)
            {
                int readNumber = mIs.read(b, off, len);
                // Zero or end-of-stream results are returned as they are, without advancing pos.
                if (readNumber <= 0) return readNumber;
                mByteCount += readNumber;

                if (mMode == MODE_XOR)
                {
                    // Patches from off onward until the four header bytes are done. A 2-byte block
                    // patches positions 0 and 1, and the next read continues with 2 and 3.
                    for (int i = 0; ((pos < JPG_PATCH_XOR.Length) && i < len); i++)
                    {
                        b[off++] ^= (byte)JPG_PATCH_XOR[pos++];
                    }
                }
                else
                {
                    for (int i = 0; ((pos < JPG_PATCH.Length) && i < len); i++)
                    {
                        b[off++] = (byte)JPG_PATCH[pos++];
                    }
                }
                return readNumber;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Patches indices 0 to 3 of the complete array directly rather than through pos; an
        /// IOException is rethrown as is.
        /// </summary>
        public override byte[] readFully()
        {
            try
            {
                byte[] data = base.readFully();
                if (mMode == MODE_XOR)
                {
                    patchXor(data);
                }
                else
                {
                    patchDirect(data);
                }
                return data;
            }
            catch (IOException e)
            {
                throw e;
            }
        }
    }   
}
