// Stand-in for the phone's SMS (sms://): a sent message becomes a file in JAVAME_SMS_OUTBOX; a file put into JAVAME_SMS_INBOX goes to the connection listening on its port.
//
// Message file: header lines, an empty line, then the payload (UTF-8 text, or the raw bytes when the
// file name ends in ".bin"). Headers: "To: sms://[number]:port" (the port it is delivered to) and
// "From: sms://number" (the sender, the received message's address). A received file is deleted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace javax.wireless.messaging
{
    internal class MessageConnectionImpl : MessageConnection
    {
        private static int mOutboxCounter;
        private readonly string mUrl;
        private readonly string mPort;      // server connection: the port it receives on; else null
        private MessageListener mListener;
        private Thread mListenerThread;
        private readonly HashSet<string> mNotified = new HashSet<string>();
        private volatile bool mClosed;

        public MessageConnectionImpl(string url)
        {
            mUrl = url;
            string hostPort = url.Substring(6);
            if (hostPort.StartsWith(":"))
            {
                mPort = hostPort.Substring(1);
                if (mPort.Length == 0) throw new java.lang.IllegalArgumentException("No port: " + url);
            }
        }

        /// <summary>type "text" or "binary" (the program writes "textmessage" and "binarymessage").</summary>
        public Message newMessage(string type, string address)
        {
            if (type != null && type.StartsWith("text")) return new Text(address);
            if (type != null && type.StartsWith("binary")) return new Binary(address);
            throw new java.lang.IllegalArgumentException("Message type not supported: " + type);
        }

        public void send(Message msg)
        {
            checkOpen();
            if (msg == null) throw new java.lang.NullPointerException();
            string to = msg.getAddress() != null ? msg.getAddress() : (mPort == null ? mUrl : null);
            if (to == null) throw new java.lang.IllegalArgumentException("No address");
            // Any payload length is written out, whereas a WMA implementation throws
            // IllegalArgumentException when a message's payload is longer than the messaging
            // protocol allows.
            StringBuilder head = new StringBuilder();
            head.Append("To: ").Append(to).Append('\n');
            if (mPort != null) head.Append("From: sms://:").Append(mPort).Append('\n');
            head.Append('\n');
            byte[] payload;
            string ext;
            if (msg is Binary)
            {
                payload = ((Binary)msg).getPayloadData() ?? new byte[0];
                ext = ".bin";
            }
            else
            {
                payload = Encoding.UTF8.GetBytes(((Text)msg).getPayloadText() ?? "");
                ext = ".txt";
            }
            string outbox = javax.microedition.io.Settings.getSmsOutbox();
            string name = DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff") + "-" + Interlocked.Increment(ref mOutboxCounter);
            string tmp = Path.Combine(outbox, "." + name + ".tmp");
            using (FileStream fs = File.Create(tmp))
            {
                byte[] h = Encoding.UTF8.GetBytes(head.ToString());
                fs.Write(h, 0, h.Length);
                fs.Write(payload, 0, payload.Length);
            }
            File.Move(tmp, Path.Combine(outbox, name + ext));
        }

        /// <summary>Blocks until the inbox holds a message for this connection's port.</summary>
        public Message receive()
        {
            checkOpen();
            if (mPort == null) throw new java.io.IOException("Not a server connection: " + mUrl);
            while (true)
            {
                foreach (string f in waiting(mPort))
                {
                    Message m;
                    try
                    {
                        m = read(f);
                        File.Delete(f);
                    }
                    catch (IOException)
                    {
                        continue; // taken by another receiver
                    }
                    lock (mNotified) mNotified.Remove(f);
                    return m;
                }
                Thread.Sleep(200);
                checkOpen();
            }
        }

        /// <summary>The listener hears of each new inbox message for the port, on a thread of its own.</summary>
        public void setMessageListener(MessageListener l)
        {
            checkOpen();
            if (l != null && mPort == null) throw new java.io.IOException("Not a server connection: " + mUrl);
            lock (this)
            {
                mListener = l;
                if (l != null && mListenerThread == null)
                {
                    mListenerThread = new Thread(listen);
                    mListenerThread.IsBackground = true;
                    mListenerThread.Start();
                }
            }
        }

        public void close()
        {
            mClosed = true;
            lock (this) mListener = null;
        }

        private void listen()
        {
            while (!mClosed)
            {
                MessageListener l;
                lock (this)
                {
                    l = mListener;
                    if (l == null)
                    {
                        mListenerThread = null;
                        return;
                    }
                }
                foreach (string f in waiting(mPort))
                {
                    bool isNew;
                    lock (mNotified) isNew = mNotified.Add(f);
                    if (!isNew) continue;
                    try
                    {
                        l.notifyIncomingMessage(this);
                    }
                    catch (Exception)
                    {
                    }
                }
                Thread.Sleep(200);
            }
        }

        private void checkOpen()
        {
            if (mClosed) throw new java.io.IOException("Connection closed");
        }

        /// <summary>True when url is a server connection sms://:port with a message waiting in the inbox.</summary>
        internal static bool hasWaitingMessage(string url)
        {
            if (url == null || !url.StartsWith("sms://:")) return false;
            return waiting(url.Substring(7)).Count > 0;
        }

        /// <summary>The inbox files addressed to the port, oldest first.</summary>
        private static List<string> waiting(string port)
        {
            List<string> files = new List<string>();
            foreach (string f in Directory.GetFiles(javax.microedition.io.Settings.getSmsInbox()))
            {
                string name = Path.GetFileName(f);
                if (name.StartsWith(".") || name.EndsWith(".tmp")) continue;
                try
                {
                    if (port == portOf(header(File.ReadAllBytes(f), "To"))) files.Add(f);
                }
                catch (IOException)
                {
                }
            }
            files.Sort((a, b) =>
            {
                int c = File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b));
                return c != 0 ? c : string.CompareOrdinal(a, b);
            });
            return files;
        }

        private static string portOf(string address)
        {
            if (address == null || !address.StartsWith("sms://")) return null;
            string rest = address.Substring(6);
            int colon = rest.LastIndexOf(':');
            return colon < 0 ? null : rest.Substring(colon + 1).Trim();
        }

        private static int bodyStart(byte[] data)
        {
            for (int i = 0; i + 1 < data.Length; i++)
            {
                if (data[i] == '\n' && data[i + 1] == '\n') return i + 2;
                if (data[i] == '\n' && data[i + 1] == '\r' && i + 2 < data.Length && data[i + 2] == '\n') return i + 3;
            }
            return data.Length;
        }

        private static string header(byte[] data, string key)
        {
            int end = bodyStart(data);
            foreach (string line in Encoding.UTF8.GetString(data, 0, end).Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && string.Equals(line.Substring(0, colon).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(colon + 1).Trim();
            }
            return null;
        }

        private static Message read(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int start = bodyStart(data);
            byte[] payload = new byte[data.Length - start];
            Array.Copy(data, start, payload, 0, payload.Length);
            string from = header(data, "From");
            if (file.EndsWith(".bin", StringComparison.OrdinalIgnoreCase))
            {
                Binary b = new Binary(from);
                b.setPayloadData(payload);
                return b;
            }
            Text t = new Text(from);
            t.setPayloadText(Encoding.UTF8.GetString(payload));
            return t;
        }

        private class Text : TextMessage
        {
            private readonly string mAddress;
            private string mText;

            public Text(string address) { mAddress = address; }
            public string getAddress() { return mAddress; }
            public string getPayloadText() { return mText; }
            public void setPayloadText(string data) { mText = data; }
        }

        private class Binary : BinaryMessage
        {
            private readonly string mAddress;
            private byte[] mData;

            public Binary(string address) { mAddress = address; }
            public string getAddress() { return mAddress; }
            public byte[] getPayloadData() { return mData; }
            public void setPayloadData(byte[] data) { mData = data; }
        }
    }
}
