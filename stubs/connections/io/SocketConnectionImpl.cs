// Replaces the phone's socket://host:port and socket://:port connections with .NET TCP sockets; hosts other than this machine are reached at JAVAME_PROXY.
using System;
using System.Net;
using System.Net.Sockets;

namespace javax.microedition.io
{
    /// <summary>
    /// Each connection wraps one connected TcpClient whose streams share a single NetworkStream; a
    /// Holder closes the client only once close() and the close of every opened stream have all
    /// been called.
    /// </summary>
    internal class SocketConnectionImpl : SocketConnection
    {
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly Holder mHolder;

        private class Holder : ConnectionBase
        {
            public TcpClient mClient;
            protected override void release()
            {
                mClient.Close();
            }
        }

        public static SocketConnectionImpl connect(string host, int port)
        {
            if (!NetRouting.isThisMachine(host))
            {
                NetRouting.getProxy(out host, out port);
            }
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(host, port);
            }
            catch (SocketException e)
            {
                client.Close();
                throw new java.io.IOException(e.Message);
            }
            return new SocketConnectionImpl(client);
        }

        internal SocketConnectionImpl(TcpClient client)
        {
            mClient = client;
            mStream = client.GetStream();
            mHolder = new Holder();
            mHolder.mClient = client;
        }

        /// <summary>Options as numbered in Java ME: 0 DELAY, 1 LINGER, 2 KEEPALIVE, 3 RCVBUF, 4 SNDBUF.</summary>
        public void setSocketOption(int option, int value)
        {
            Socket s = mClient.Client;
            switch (option)
            {
                case 0: s.NoDelay = value == 0; break;
                case 1: s.LingerState = new LingerOption(value > 0, value); break;
                case 2: s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, value != 0); break;
                case 3: s.ReceiveBufferSize = value; break;
                case 4: s.SendBufferSize = value; break;
                default: throw new java.lang.IllegalArgumentException("Bad socket option " + option);
            }
        }

        public string getLocalAddress()
        {
            return ((IPEndPoint)mClient.Client.LocalEndPoint).Address.ToString();
        }

        public java.io.InputStream openInputStream()
        {
            return mHolder.newInputStream(mStream, false);
        }

        public java.io.DataInputStream openDataInputStream()
        {
            return new java.io.DataInputStream(openInputStream());
        }

        public java.io.OutputStream openOutputStream()
        {
            return mHolder.newOutputStream(mStream, false);
        }

        public void close()
        {
            mHolder.close();
        }
    }

    /// <summary>socket://:port listens on this machine only (port 0 or none: a free port).</summary>
    internal class ServerSocketConnectionImpl : ServerSocketConnection
    {
        private readonly TcpListener mListener;

        public ServerSocketConnectionImpl(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                mListener.Start();
            }
            catch (SocketException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public StreamConnection acceptAndOpen()
        {
            try
            {
                return new SocketConnectionImpl(mListener.AcceptTcpClient());
            }
            catch (SocketException e)
            {
                throw new java.io.IOException(e.Message);
            }
            catch (ObjectDisposedException e)
            {
                throw new java.io.IOException(e.Message);
            }
            catch (InvalidOperationException e)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public string getLocalAddress()
        {
            return ((IPEndPoint)mListener.LocalEndpoint).Address.ToString();
        }

        public int getLocalPort()
        {
            return ((IPEndPoint)mListener.LocalEndpoint).Port;
        }

        public void close()
        {
            mListener.Stop();
        }
    }
}
