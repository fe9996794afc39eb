// Replaces the JSR-75 file API (javax.microedition.io.file): FileConnection, with the members the program calls.
namespace javax.microedition.io.file
{
    /// <summary>
    /// Only some members of the JSR-75 interface are declared; it also has totalSize, usedSize and
    /// truncate.
    /// </summary>
    public interface FileConnection : javax.microedition.io.StreamConnection
    {
        bool exists();
        bool isDirectory();
        bool isHidden();
        bool canRead();
        long fileSize();
        long lastModified();
        string getName();
        string getPath();
        string getURL();
        java.util.Enumeration list();
        java.util.Enumeration list(string filter, bool includeHidden);
        void mkdir();
        void create();
        void delete();
        void rename(string newName);
        java.io.OutputStream openOutputStream(long byteOffset);
        java.io.DataOutputStream openDataOutputStream();
    }
}
