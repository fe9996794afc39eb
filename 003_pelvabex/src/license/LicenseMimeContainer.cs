/*
 * Frames license data as a two-byte magic, a two-byte length and at most MAX_DATA_LENGTH payload
 * bytes. packageData builds a container from a magic and a payload and serialises it through
 * toStream; unpackageData parses such bytes back. getLicense and getLicenseRequest build the typed
 * object only when the magic matches MIME_LICENSE or MIME_LICENSE_REQUEST, and throw otherwise.
 */
using System;

using java.lang;
using java.io;

using pelvabex.apps.common;

namespace pelvabex.license
{
    public class LicenseMimeContainer : ObjectJava
    {
        /// <summary>
        /// Payload limit, checked both when building and when parsing a container.
        /// </summary>
        public const int MAX_DATA_LENGTH = 256;

        public static short MIME_LICENSE_REQUEST = 512;
        public static short MIME_LICENSE = 1024;

        public short mMagic;
        public short mLength;
        public byte[] mData;

        public static byte[] packageData(short mime_magic, byte[] data)
        {
            LicenseMimeContainer container = new LicenseMimeContainer(mime_magic, data);
            return container.getBytes();
        }

        public static LicenseMimeContainer unpackageData(byte[] data)
        {
            LicenseMimeContainer container = new LicenseMimeContainer(data);
            return container;
        }

        public virtual License getLicense()
        {
            if (mMagic != LicenseMimeContainer.MIME_LICENSE)
            {
                throw new System.Exception("Ist not a License!");
            }
            return new License(mData);
        }
        public virtual LicenseRequest getLicenseRequest()
        {
            if (mMagic != LicenseMimeContainer.MIME_LICENSE_REQUEST)
            {
                throw new System.Exception("Ist not a LicenseRequest!");
            }
            return new LicenseRequest(mData);
        }

        internal LicenseMimeContainer(short mime_magic, byte[] data)
        {
            mMagic = mime_magic;
            // The length is kept as a short, matching the two-byte length field that
            // toStreamHeader writes.
            mLength = (short)data.Length;
            mData = data;

            // Exceeding the limit throws from the constructor, so no container is returned for an
            // oversize payload.
            if (mLength > LicenseMimeContainer.MAX_DATA_LENGTH)
            {
                throw new System.Exception("Too much data found! datalen: " + mLength + " max: " + LicenseMimeContainer.MAX_DATA_LENGTH);
            }
        }
        internal LicenseMimeContainer(byte[] data)
        {
            DataInputStream dis = ApplicationKeyBase.convert2datainputstream(new ByteArrayInputStream(data));

            mMagic = dis.readShort();
            mLength = dis.readShort();

            // Headers claiming more than 256 bytes are rejected before the buffer is allocated.
            if (mLength > LicenseMimeContainer.MAX_DATA_LENGTH)
            {
                throw new System.Exception("Too much data found! datalen: " + mLength + " max: " + LicenseMimeContainer.MAX_DATA_LENGTH);
            }

            mData = new byte[mLength];
            // A shortfall from this single read is an error and is not retried. Example: the
            // header says 10 but only 6 bytes follow; read returns 6, and the message reports 6
            // and 10.
            int bytes_read = dis.read(mData);

            if (bytes_read != mLength)
            {
                throw new System.Exception("Not enough bytes read actual: " + bytes_read + " expected: " + mLength);
            }
        }

        /// <summary>
        /// Writes only the magic and the length. toStream follows them with the payload, in the
        /// order the parsing constructor reads them.
        /// </summary>
        public virtual void toStreamHeader(OutputStream os)
        {
            DataOutputStream dos = ApplicationKeyBase.convert2dataoutputstream(os);
            dos.writeShort(mMagic);
            dos.writeShort(mLength);
        }

        public virtual void toStream(OutputStream os)
        {
            toStreamHeader(os);
            os.write(mData);
        }

        /// <summary>
        /// Returns the header bytes followed by the payload bytes.
        /// </summary>
        public virtual byte[] getBytes()
        {
            ByteArrayOutputStream bos = new ByteArrayOutputStream();
            toStream(bos);
            return bos.toByteArray();
        }
    }
}
