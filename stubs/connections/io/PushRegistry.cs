// Stand-in for the phone's push registry: registrations kept for the run; an sms:// entry has input waiting when the SMS inbox holds a message for its port.
using System.Collections.Generic;

namespace javax.microedition.io
{
    /// <summary>
    /// Registrations live in a locked list; registering an already listed connection silently
    /// replaces it, where MIDP throws IOException, and the MIDlet class name is not checked.
    /// </summary>
    public class PushRegistry
    {
        private static readonly List<string[]> mEntries = new List<string[]>(); // {connection, midlet, filter}

        public static void registerConnection(string connection, string midlet, string filter)
        {
            if (connection == null || midlet == null || filter == null) throw new java.lang.IllegalArgumentException("Null argument");
            lock (mEntries)
            {
                unregisterConnection(connection);
                mEntries.Add(new string[] { connection, midlet, filter });
            }
        }

        public static bool unregisterConnection(string connection)
        {
            lock (mEntries)
            {
                return mEntries.RemoveAll(e => e[0] == connection) > 0;
            }
        }

        public static string[] listConnections(bool available)
        {
            List<string> ret = new List<string>();
            lock (mEntries)
            {
                foreach (string[] e in mEntries)
                {
                    if (!available || javax.wireless.messaging.MessageConnectionImpl.hasWaitingMessage(e[0])) ret.Add(e[0]);
                }
            }
            return ret.ToArray();
        }

        public static string getMIDlet(string connection)
        {
            lock (mEntries)
            {
                foreach (string[] e in mEntries)
                {
                    if (e[0] == connection) return e[1];
                }
            }
            return null;
        }
    }
}
