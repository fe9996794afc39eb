// Stand-in for the serial GPS (comm:) and the Bluetooth GPS (btspp://): streams the NMEA sentences of the JAVAME_NMEA file; what is written to the device is dropped.
using System;
using System.IO;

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
            return newInputStream(s, true);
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
    }
}
