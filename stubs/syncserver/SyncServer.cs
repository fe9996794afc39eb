// Stand-in for the sync server that the FileSync plug-in talks to (https://lic.mapsync.example/app/synchronize?op=...):
// a small HTTP server on loopback, reached as the proxy of the connections stand-in (JAVAME_PROXY); https comes as a
// CONNECT tunnel, answered with the bundled self-signed certificate for lic.mapsync.example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SyncServerStandIn
{
    /// <summary>
    /// Keeps one store folder. Operations (POST, query "op"): getfilelist (folder, maxdepth: lines "name;lastmodified ms"),
    /// getfile, putfile (body = file, optional lastmodifiedtime), renamefile (newfilename in the same folder).
    /// Answers "OK;" or "ERROR;code;text".
    /// </summary>
    public class SyncServer
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly string mStoreDir;
        private readonly int mPort;
        private TcpListener mListener;
        private X509Certificate2 mCertificate;

        /// <summary>port 0: a free port (see getPort).</summary>
        public SyncServer(string storeDir, int port)
        {
            mStoreDir = Path.GetFullPath(storeDir);
            mPort = port;
        }

        /// <summary>SYNCSERVER_PORT (default 8080, the default JAVAME_PROXY port), SYNCSERVER_DIR (default ./syncserver).</summary>
        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("SYNCSERVER_PORT");
            string dir = Environment.GetEnvironmentVariable("SYNCSERVER_DIR");
            SyncServer server = new SyncServer(string.IsNullOrEmpty(dir) ? "syncserver" : dir, string.IsNullOrEmpty(port) ? 8080 : int.Parse(port));
            server.start();
            Console.WriteLine("Sync server stand-in on 127.0.0.1:" + server.getPort() + ", store " + server.mStoreDir);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on loopback and makes this process trust the server's certificate (its https clients run here).
        /// </summary>
        public void start()
        {
            Directory.CreateDirectory(mStoreDir);
            using (Stream s = typeof(SyncServer).Assembly.GetManifestResourceStream("syncserver.pfx"))
            {
                byte[] pfx = new byte[s.Length];
                s.Read(pfx, 0, pfx.Length);
                mCertificate = new X509Certificate2(pfx, "syncserver");
            }
            string hash = mCertificate.GetCertHashString();
            RemoteCertificateValidationCallback previous = ServicePointManager.ServerCertificateValidationCallback;
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
                (cert != null && cert.GetCertHashString() == hash) || (previous != null ? previous(sender, cert, chain, errors) : errors == SslPolicyErrors.None);
            mListener = new TcpListener(IPAddress.Loopback, mPort);
            mListener.Start();
            Thread t = new Thread(acceptLoop);
            t.IsBackground = true;
            t.Start();
        }

        public int getPort()
        {
            return ((IPEndPoint)mListener.LocalEndpoint).Port;
        }

        public void stop()
        {
            mListener.Stop();
        }

        private void acceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = mListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread t = new Thread(() => serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        private void serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream stream = client.GetStream();
                    string requestLine = readLine(stream);
                    if (requestLine == null) return;
                    if (requestLine.StartsWith("CONNECT ", StringComparison.OrdinalIgnoreCase))
                    {
                        readHeaders(stream);
                        byte[] ok = Latin1.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(ok, 0, ok.Length);
                        SslStream ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(mCertificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                        stream = ssl;
                        requestLine = readLine(stream);
                        if (requestLine == null) return;
                    }
                    handle(stream, requestLine);
                    stream.Flush();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("sync server: " + e.Message);
            }
        }

        private void handle(Stream stream, string requestLine)
        {
            Dictionary<string, string> headers = readHeaders(stream);
            byte[] body = readBody(stream, headers);
            string[] parts = requestLine.Split(' ');
            string target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> query = parseQuery(q < 0 ? "" : target.Substring(q + 1));
            if (!path.EndsWith("/synchronize"))
            {
                respond(stream, 404, Latin1.GetBytes("Not found"));
                return;
            }
            byte[] reply;
            try
            {
                reply = execute(get(query, "op"), query, body);
            }
            catch (FileNotFoundException)
            {
                respond(stream, 404, Latin1.GetBytes("Not found"));
                return;
            }
            catch (Exception e)
            {
                reply = Latin1.GetBytes("ERROR;500;" + e.Message);
            }
            respond(stream, 200, reply);
        }

        private byte[] execute(string op, Dictionary<string, string> query, byte[] body)
        {
            switch (op)
            {
                case "getfilelist":
                {
                    string folder = storePath(get(query, "folder"));
                    string depth = get(query, "maxdepth");
                    StringBuilder sb = new StringBuilder();
                    if (Directory.Exists(folder)) list(folder, "", 0, depth == null ? -1 : int.Parse(depth), sb);
                    // an empty list is one empty line: the client wants a body of positive length
                    return Latin1.GetBytes(sb.Length == 0 ? "\n" : sb.ToString());
                }
                case "getfile":
                {
                    string file = storePath(get(query, "file"));
                    if (!File.Exists(file)) throw new FileNotFoundException(file);
                    return File.ReadAllBytes(file);
                }
                case "putfile":
                {
                    string file = storePath(get(query, "file"));
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, body);
                    string time = get(query, "lastmodifiedtime");
                    if (time != null) File.SetLastWriteTimeUtc(file, new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(long.Parse(time)));
                    return Latin1.GetBytes("OK;");
                }
                case "renamefile":
                {
                    string file = storePath(get(query, "file"));
                    string newName = get(query, "newfilename");
                    if (!File.Exists(file)) return Latin1.GetBytes("ERROR;404;File not found");
                    File.Move(file, storePath(Path.Combine(Path.GetDirectoryName(get(query, "file").Replace('\\', '/')) ?? "", newName)));
                    return Latin1.GetBytes("OK;");
                }
                default:
                    return Latin1.GetBytes("ERROR;400;Unknown operation " + op);
            }
        }

        /// <summary>maxDepth as the client's FileList: 0 the folder only, -1 all levels.</summary>
        private static void list(string dir, string relative, int depth, int maxDepth, StringBuilder sb)
        {
            foreach (string f in Directory.GetFiles(dir))
            {
                long ms = (long)(File.GetLastWriteTimeUtc(f) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                sb.Append(relative).Append(Path.GetFileName(f)).Append(';').Append(ms).Append('\n');
            }
            if (maxDepth >= 0 && depth >= maxDepth) return;
            foreach (string d in Directory.GetDirectories(dir))
            {
                list(d, relative + Path.GetFileName(d) + "/", depth + 1, maxDepth, sb);
            }
        }

        /// <summary>A name in the store; ".." is refused.</summary>
        private string storePath(string relative)
        {
            if (relative == null) throw new ArgumentException("Missing name");
            string[] segments = relative.Replace('\\', '/').Split('/');
            foreach (string s in segments)
            {
                if (s == "..") throw new ArgumentException("Invalid name " + relative);
            }
            return Path.Combine(mStoreDir, string.Join(Path.DirectorySeparatorChar.ToString(), segments).TrimStart(Path.DirectorySeparatorChar));
        }

        private static string get(Dictionary<string, string> d, string key)
        {
            string v;
            return d.TryGetValue(key, out v) ? v : null;
        }

        private static Dictionary<string, string> parseQuery(string query)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) d[pair.Substring(0, eq)] = decode(pair.Substring(eq + 1));
            }
            return d;
        }

        /// <summary>%XX are ISO-8859-1 bytes, as the client encodes them.</summary>
        private static string decode(string s)
        {
            MemoryStream bytes = new MemoryStream();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '%' && i + 2 < s.Length)
                {
                    bytes.WriteByte(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    bytes.WriteByte((byte)(s[i] == '+' ? ' ' : s[i]));
                }
            }
            return Latin1.GetString(bytes.ToArray());
        }

        private static string readLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private static Dictionary<string, string> readHeaders(Stream s)
        {
            Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = readLine(s)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) h[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            return h;
        }

        private static byte[] readBody(Stream s, Dictionary<string, string> headers)
        {
            MemoryStream body = new MemoryStream();
            string te = get(headers, "Transfer-Encoding");
            if (te != null && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                int size;
                while ((size = Convert.ToInt32(readLine(s).Split(';')[0].Trim(), 16)) > 0)
                {
                    copy(s, body, size);
                    readLine(s);
                }
                readHeaders(s);
            }
            else
            {
                string len = get(headers, "Content-Length");
                if (len != null) copy(s, body, long.Parse(len));
            }
            return body.ToArray();
        }

        private static void copy(Stream from, Stream to, long count)
        {
            byte[] buf = new byte[8192];
            while (count > 0)
            {
                int n = from.Read(buf, 0, (int)Math.Min(buf.Length, count));
                if (n <= 0) throw new EndOfStreamException();
                to.Write(buf, 0, n);
                count -= n;
            }
        }

        private static void respond(Stream s, int status, byte[] body)
        {
            byte[] head = Latin1.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: application/octet-stream\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(head, 0, head.Length);
            s.Write(body, 0, body.Length);
        }
    }
}
