// Replaces the phone's HttpConnection: http(s) through .NET's HttpWebRequest; hosts other than this machine go through the JAVAME_PROXY proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace javax.microedition.io
{
    internal static class NetRouting
    {
        public static bool isThisMachine(string host)
        {
            string h = host.Trim('[', ']').ToLowerInvariant();
            if (h == "localhost" || h == "::1") return true;
            IPAddress a;
            return IPAddress.TryParse(h, out a) && IPAddress.IsLoopback(a);
        }

        public static void getProxy(out string host, out int port)
        {
            string p = Settings.getProxy();
            int colon = p.LastIndexOf(':');
            host = colon < 0 ? p : p.Substring(0, colon);
            port = colon < 0 ? 8080 : int.Parse(p.Substring(colon + 1));
        }
    }

    internal class HttpConnectionImpl : HttpConnection
    {
        private readonly string mUrl;
        private string mMethod = GET;
        private readonly List<KeyValuePair<string, string>> mRequestProperties = new List<KeyValuePair<string, string>>();
        private MemoryStream mBody;
        private HttpWebResponse mResponse;
        private Stream mResponseStream;
        private readonly Holder mHolder;

        private class Holder : ConnectionBase
        {
            public HttpConnectionImpl mOwner;
            protected override void release()
            {
                if (mOwner.mResponse != null) mOwner.mResponse.Close();
            }
        }

        public HttpConnectionImpl(string url)
        {
            mUrl = url;
            mHolder = new Holder();
            mHolder.mOwner = this;
        }

        public override void setRequestMethod(string method)
        {
            if (mResponse != null) throw new java.io.IOException("Already connected");
            mMethod = method;
        }

        public override void setRequestProperty(string key, string value)
        {
            if (mResponse != null) throw new java.io.IOException("Already connected");
            mRequestProperties.Add(new KeyValuePair<string, string>(key, value));
        }

        public override java.io.OutputStream openOutputStream()
        {
            if (mResponse != null) throw new java.io.IOException("Already connected");
            if (mBody == null) mBody = new MemoryStream();
            return mHolder.newOutputStream(mBody, false);
        }

        public override int getResponseCode()
        {
            connect();
            return (int)mResponse.StatusCode;
        }

        public override long getLength()
        {
            connect();
            return mResponse.ContentLength;
        }

        public override java.io.InputStream openInputStream()
        {
            connect();
            return mHolder.newInputStream(mResponseStream, false);
        }

        public override java.io.DataInputStream openDataInputStream()
        {
            return new java.io.DataInputStream(openInputStream());
        }

        public override void close()
        {
            mHolder.close();
        }

        private void connect()
        {
            if (mResponse != null) return;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(mUrl);
                req.Method = mMethod;
                req.AllowAutoRedirect = false;
                req.KeepAlive = false;
                if (NetRouting.isThisMachine(req.RequestUri.Host))
                {
                    req.Proxy = null;
                }
                else
                {
                    string host;
                    int port;
                    NetRouting.getProxy(out host, out port);
                    req.Proxy = new WebProxy(host, port);
                }
                foreach (KeyValuePair<string, string> p in mRequestProperties)
                {
                    setHeader(req, p.Key, p.Value);
                }
                if (mBody != null && mBody.Length > 0 && mMethod != GET && mMethod != HEAD)
                {
                    req.ContentLength = mBody.Length;
                    using (Stream s = req.GetRequestStream())
                    {
                        mBody.WriteTo(s);
                    }
                }
                try
                {
                    mResponse = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException e)
                {
                    if (e.Response == null) throw;
                    mResponse = (HttpWebResponse)e.Response;
                }
                mResponseStream = mResponse.GetResponseStream();
            }
            catch (WebException e)
            {
                throw new java.io.IOException(e.Message);
            }
            catch (UriFormatException e)
            {
                throw new java.lang.IllegalArgumentException(e.Message);
            }
        }

        private static void setHeader(HttpWebRequest req, string key, string value)
        {
            switch (key.ToLowerInvariant())
            {
                case "content-length": break; // set from the body
                case "content-type": req.ContentType = value; break;
                case "user-agent": req.UserAgent = value; break;
                case "accept": req.Accept = value; break;
                case "referer": req.Referer = value; break;
                // A Connection header set by the caller is dropped, since connect always turns
                // KeepAlive off; Transfer-Encoding below is dropped too. MIDP's setRequestProperty
                // passes such fields on to the request.
                case "connection": break;
                case "host": req.Host = value; break;
                case "if-modified-since": req.IfModifiedSince = DateTime.Parse(value); break;
                case "expect": req.Expect = value; break;
                case "transfer-encoding": break;
                case "date": req.Date = DateTime.Parse(value); break;
                // Any other key goes through the Headers collection, so a restricted header not
                // handled above can make .NET throw ArgumentException from connect. That exception
                // is not turned into an IOException.
                default: req.Headers[key] = value; break;
            }
        }
    }
}
