// Stand-in for the serial GPS (comm:) and the Bluetooth GPS (btspp://): streams the NMEA sentences of the JAVAME_NMEA file at a GPS device's pace; what is written to the device is dropped.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace javax.microedition.io
{
    internal class NmeaConnection : ConnectionBase, CommConnection
    {
        private readonly string mFile;

        public static NmeaConnection openComm(string url)
        {
            string file = Settings.getNmeaFile();
            if (!File.Exists(file)) throw new java.io.IOException("No such port: " + url);
            return new NmeaConnection(file);
        }

        internal NmeaConnection(string file)
        {
            mFile = file;
        }

        public java.io.InputStream openInputStream()
        {
            Stream s;
            try
            {
                s = new FileStream(mFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (IOException e)
            {
                throw new java.io.IOException(e.Message);
            }
            return newInputStream(new PacedStream(s), true);
        }

        public java.io.DataInputStream openDataInputStream()
        {
            return new java.io.DataInputStream(openInputStream());
        }

        public java.io.OutputStream openOutputStream()
        {
            return newOutputStream(Stream.Null, false);
        }

        protected override void release()
        {
        }

        /// <summary>
        /// Hands the file on no faster than a GPS device sends it: 4800 baud, the NMEA 0183 rate, about
        /// 480 bytes a second, so the program sees its sentences arrive over time.
        /// </summary>
        internal class PacedStream : Stream
        {
            private const int BYTES_PER_SECOND = 480;
            private readonly Stream mFile;
            private readonly Stopwatch mClock = Stopwatch.StartNew();

            public PacedStream(Stream file)
            {
                mFile = file;
            }

            /// <summary>The bytes that have arrived and are not read yet.</summary>
            public int available()
            {
                long due = Math.Min(mClock.ElapsedMilliseconds * BYTES_PER_SECOND / 1000, mFile.Length);
                return (int)Math.Min(int.MaxValue, Math.Max(0, due - mFile.Position));
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (count == 0) return 0;
                if (mFile.Position >= mFile.Length) return 0;
                int due;
                while ((due = available()) == 0) Thread.Sleep(20);
                return mFile.Read(buffer, offset, Math.Min(count, due));
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

            protected override void Dispose(bool disposing)
            {
                if (disposing) mFile.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
