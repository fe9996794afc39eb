// Replaces the phone's datagram://:port connection with a .NET UDP socket on this machine.
using System;
using System.Net;
using System.Net.Sockets;

namespace javax.microedition.io
{
    internal class DatagramConnectionImpl : DatagramConnection
    {
        private const int MAX_LENGTH = 65507;
        private readonly UdpClient mClient;

        public DatagramConnectionImpl(int port)
        {
            try
            {
                mClient = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            }
            catch (SocketException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public int getMaximumLength()
        {
            return MAX_LENGTH;
        }

        public Datagram newDatagram(int size)
        {
            // A size above getMaximumLength is accepted here, and a negative one fails with .NET's
            // OverflowException from the array allocation. MIDP's method throws
            // IllegalArgumentException in both cases.
            return new DatagramImpl(new byte[size]);
        }

        /// <summary>Blocks for the next packet; what does not fit the datagram's length is cut off.</summary>
        public void receive(Datagram dgram)
        {
            DatagramImpl d = (DatagramImpl)dgram;
            IPEndPoint from = null;
            byte[] data;
            try
            {
                data = mClient.Receive(ref from);
            }
            catch (SocketException e)
            {
                throw new java.io.IOException(e.Message);
            }
            catch (ObjectDisposedException e)
            {
                throw new java.io.IOException(e.Message);
            }
            int n = Math.Min(data.Length, d.getLength());
            Array.Copy(data, 0, d.getData(), d.mOffset, n);
            d.setLength(n);
        }

        public void close()
        {
            mClient.Close();
        }
    }

    internal class DatagramImpl : Datagram
    {
        private readonly byte[] mData;
        internal int mOffset;
        private int mLength;

        public DatagramImpl(byte[] data)
        {
            mData = data;
            mLength = data.Length;
        }

        public byte[] getData()
        {
            return mData;
        }

        public int getLength()
        {
            return mLength;
        }

        public void setLength(int len)
        {
            if (len < 0 || mOffset + len > mData.Length) throw new java.lang.IllegalArgumentException("Bad length " + len);
            mLength = len;
        }

        /// <summary>Zeroes the offset and the length.</summary>
        public void reset()
        {
            mOffset = 0;
            mLength = 0;
        }
    }
}
