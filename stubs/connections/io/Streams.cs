// Stand-in plumbing for the Java ME connections: java.io streams over .NET streams, closed with their connection.
using System;

namespace javax.microedition.io
{
    /// <summary>
    /// A connection whose .NET resource stays open while the connection or any of its streams is open,
    /// as Java ME connections do.
    /// </summary>
    internal abstract class ConnectionBase
    {
        private int mOpenStreams;
        private bool mClosed;
        private bool mReleased;

        protected abstract void release();

        internal void streamOpened()
        {
            lock (this)
            {
                if (mClosed) throw new java.io.IOException("Connection closed");
                mOpenStreams++;
            }
        }

        internal void streamClosed()
        {
            lock (this)
            {
                mOpenStreams--;
                releaseIfDone();
            }
        }

        public virtual void close()
        {
            lock (this)
            {
                mClosed = true;
                releaseIfDone();
            }
        }

        protected bool isClosed()
        {
            return mClosed;
        }

        private void releaseIfDone()
        {
            if (mClosed && mOpenStreams <= 0 && !mReleased)
            {
                mReleased = true;
                try { release(); } catch (Exception) { }
            }
        }

        /// <summary>ownStream: the .NET stream is disposed when the java stream closes (files); otherwise
        /// the connection's release frees it (sockets).</summary>
        internal java.io.InputStream newInputStream(System.IO.Stream s, bool ownStream)
        {
            streamOpened();
            return new NetInputStream(s, this, ownStream);
        }

        internal java.io.OutputStream newOutputStream(System.IO.Stream s, bool ownStream)
        {
            streamOpened();
            return new NetOutputStream(s, this, ownStream);
        }
    }

    internal class NetInputStream : java.io.InputStream
    {
        private System.IO.Stream mStream;
        private ConnectionBase mOwner;
        private bool mOwnStream;
        private bool mClosed;

        public NetInputStream(System.IO.Stream s, ConnectionBase owner, bool ownStream)
        {
            mStream = s;
            mOwner = owner;
            mOwnStream = ownStream;
        }

        public override int read()
        {
            try
            {
                return mStream.ReadByte();
            }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
            catch (ObjectDisposedException e) { throw new java.io.IOException(e.Message); }
        }

        public override int read(byte[] b, int off, int len)
        {
            if (len == 0) return 0;
            try
            {
                // Bad offset or length ranges raise .NET argument exceptions from the stream,
                // which pass through unconverted, where Java's InputStream throws
                // IndexOutOfBoundsException.
                int n = mStream.Read(b, off, len);
                return n <= 0 ? -1 : n;
            }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
            catch (ObjectDisposedException e) { throw new java.io.IOException(e.Message); }
        }

        public override int read(byte[] b)
        {
            return read(b, 0, b.Length);
        }

        public override long skip(long n)
        {
            long done = 0;
            byte[] buf = new byte[4096];
            while (done < n)
            {
                int r = read(buf, 0, (int)Math.Min(buf.Length, n - done));
                if (r < 0) break;
                done += r;
            }
            return done;
        }

        public override int available()
        {
            try
            {
                if (mStream is System.Net.Sockets.NetworkStream)
                    return ((System.Net.Sockets.NetworkStream)mStream).DataAvailable ? 1 : 0;
                if (mStream is NmeaConnection.PacedStream)
                    return ((NmeaConnection.PacedStream)mStream).available();
                if (mStream.CanSeek) return (int)Math.Min(int.MaxValue, mStream.Length - mStream.Position);
            }
            catch (Exception) { }
            return 0;
        }

        public override void close()
        {
            if (mClosed) return;
            mClosed = true;
            if (mOwnStream) mStream.Dispose();
            if (mOwner != null) mOwner.streamClosed();
        }
    }

    internal class NetOutputStream : java.io.OutputStream
    {
        private System.IO.Stream mStream;
        private ConnectionBase mOwner;
        private bool mOwnStream;
        private bool mClosed;

        public NetOutputStream(System.IO.Stream s, ConnectionBase owner, bool ownStream)
        {
            mStream = s;
            mOwner = owner;
            mOwnStream = ownStream;
        }

        public override void write(int b)
        {
            try { mStream.WriteByte((byte)b); }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
            catch (ObjectDisposedException e) { throw new java.io.IOException(e.Message); }
        }

        public override void write(byte[] b, int off, int len)
        {
            // Bad offset or length ranges raise .NET argument exceptions from the stream, which
            // pass through unconverted, where Java's OutputStream throws
            // IndexOutOfBoundsException.
            try { mStream.Write(b, off, len); }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
            catch (ObjectDisposedException e) { throw new java.io.IOException(e.Message); }
        }

        public override void write(byte[] b)
        {
            write(b, 0, b.Length);
        }

        /// <summary>After close nothing is left to flush (as Java's file streams, no error).</summary>
        public override void flush()
        {
            if (mClosed) return;
            try { mStream.Flush(); }
            catch (System.IO.IOException e) { throw new java.io.IOException(e.Message); }
            catch (ObjectDisposedException e) { throw new java.io.IOException(e.Message); }
        }

        public override void close()
        {
            if (mClosed) return;
            mClosed = true;
            try { mStream.Flush(); } catch (Exception) { }
            if (mOwnStream) mStream.Dispose();
            if (mOwner != null) mOwner.streamClosed();
        }
    }

    /// <summary>java.util.Enumeration over a fixed list.</summary>
    internal class ListEnumeration : java.util.Enumeration
    {
        private System.Collections.IList mItems;
        private int mPos;

        public ListEnumeration(System.Collections.IList items)
        {
            mItems = items;
        }

        public bool hasMoreElements()
        {
            return mPos < mItems.Count;
        }

        public object nextElement()
        {
            if (mPos >= mItems.Count) throw new java.util.NoSuchElementException();
            return mItems[mPos++];
        }
    }
}
