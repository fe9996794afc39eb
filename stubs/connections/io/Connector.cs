// Replaces javax.microedition.io.Connector: opens each URL scheme the program uses on this machine or its stand-in device.
using System;

namespace javax.microedition.io
{
    public class Connector
    {
        public const int READ = 1;
        public const int WRITE = 2;
        public const int READ_WRITE = 3;

        public static Connection open(string name)
        {
            return open(name, READ_WRITE, false);
        }

        public static Connection open(string name, int mode)
        {
            return open(name, mode, false);
        }

        public static Connection open(string name, int mode, bool timeouts)
        {
            // mode and timeouts reach none of the connections created below, so a connection
            // opened READ is not limited to reading. MIDP's Connector also rejects an invalid mode
            // with IllegalArgumentException.
            if (name == null) throw new java.lang.IllegalArgumentException("Null URL");
            string lower = name.ToLowerInvariant();
            if (lower.StartsWith("file:")) return new javax.microedition.io.file.FileConnectionImpl(name);
            if (lower.StartsWith("http://") || lower.StartsWith("https://")) return new HttpConnectionImpl(name);
            if (lower.StartsWith("socket://"))
            {
                string hostPort = name.Substring(9);
                int colon = hostPort.LastIndexOf(':');
                string host = colon < 0 ? hostPort : hostPort.Substring(0, colon);
                int port = parsePort(colon < 0 ? "" : hostPort.Substring(colon + 1), name);
                if (host.Length == 0) return new ServerSocketConnectionImpl(port);
                return SocketConnectionImpl.connect(host, port);
            }
            if (lower.StartsWith("datagram://"))
            {
                string hostPort = name.Substring(11);
                int colon = hostPort.LastIndexOf(':');
                if (colon != 0) throw new java.io.IOException("Only server datagram connections (datagram://:port) are supported: " + name);
                return new DatagramConnectionImpl(parsePort(hostPort.Substring(1), name));
            }
            if (lower.StartsWith("comm:")) return NmeaConnection.openComm(name);
            if (lower.StartsWith("btspp://")) return javax.bluetooth.LocalDevice.openSerialPort(name);
            if (lower.StartsWith("sms://")) return new javax.wireless.messaging.MessageConnectionImpl(name);
            // An unknown scheme raises a plain IOException here, where MIDP's Connector throws
            // ConnectionNotFoundException, a subclass of IOException.
            throw new java.io.IOException("Connection not found: " + name);
        }

        private static int parsePort(string s, string url)
        {
            int semi = s.IndexOf(';');
            if (semi >= 0) s = s.Substring(0, semi);
            if (s.Length == 0) return 0;
            int port;
            if (!int.TryParse(s, out port) || port < 0 || port > 65535)
                throw new java.lang.IllegalArgumentException("Bad port in " + url);
            return port;
        }
    }

    /// <summary>The converter's name for Connector's constants.</summary>
    public static class Connector_Fields
    {
        public const int READ = Connector.READ;
        public const int WRITE = Connector.WRITE;
        public const int READ_WRITE = Connector.READ_WRITE;
    }
}
