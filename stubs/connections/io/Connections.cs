// Replaces the Java ME Generic Connection Framework interfaces (javax.microedition.io), with the members the program calls.
namespace javax.microedition.io
{
    public interface Connection
    {
        void close();
    }

    public interface InputConnection : Connection
    {
        java.io.InputStream openInputStream();
        java.io.DataInputStream openDataInputStream();
    }

    public interface OutputConnection : Connection
    {
        java.io.OutputStream openOutputStream();
    }

    public interface StreamConnection : InputConnection, OutputConnection
    {
    }

    public interface ContentConnection : StreamConnection
    {
        long getLength();
    }

    /// <summary>A class, not an interface, so that it can hold its constants (net48 has no interface constants).</summary>
    public abstract class HttpConnection : ContentConnection
    {
        public const string GET = "GET";
        public const string POST = "POST";
        public const string HEAD = "HEAD";
        public const int HTTP_OK = 200;

        public abstract void setRequestMethod(string method);
        public abstract void setRequestProperty(string key, string value);
        public abstract int getResponseCode();
        public abstract long getLength();
        public abstract java.io.InputStream openInputStream();
        public abstract java.io.DataInputStream openDataInputStream();
        public abstract java.io.OutputStream openOutputStream();
        public abstract void close();
    }

    public interface SocketConnection : StreamConnection
    {
        void setSocketOption(int option, int value);
        string getLocalAddress();
    }

    public interface StreamConnectionNotifier : Connection
    {
        StreamConnection acceptAndOpen();
    }

    public interface ServerSocketConnection : StreamConnectionNotifier
    {
        string getLocalAddress();
        int getLocalPort();
    }

    public interface CommConnection : StreamConnection
    {
    }

    /// <summary>
    /// Only these members of MIDP's Datagram exist here. The real interface also extends DataInput
    /// and DataOutput and has getAddress, setAddress, setData and getOffset.
    /// </summary>
    public interface Datagram
    {
        byte[] getData();
        int getLength();
        void setLength(int len);
        void reset();
    }

    public interface DatagramConnection : Connection
    {
        int getMaximumLength();
        Datagram newDatagram(int size);
        void receive(Datagram dgram);
    }
}
