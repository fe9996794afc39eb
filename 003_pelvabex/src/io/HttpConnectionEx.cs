/*
 * Sends HTTP/1.1 GET and POST requests over one raw socket that stays open between calls, and
 * parses status, headers and body by hand. A request passes from getOrPost, which retries once
 * after a reset, into getOrPostInternal, then getOrPostStreamInternal (connect, writeRequest,
 * readResponseHeader, status checks), then readResponseData. readResponseData reads a chunked or
 * Content-Length body through readBlockFromStream. getOrPostMulti writes a whole batch before
 * reading any response, so responses are matched to requests by order. The socket and its streams
 * open lazily and are shared by all calls; reset drops them, and setServer calls reset when host
 * or port changes.
 */
using System;
using System.Collections;
using System.Text;
using java.io;
using java.lang;
using java.util;
using javax.microedition.io;
using pelvabex.io;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.io
{
    public class HttpConnectionEx : ObjectJava
    {
        /// <summary>
        /// Shared instance handed out by getInstance and cleared by initStatic.
        /// </summary>
        public static HttpConnectionEx mInstance;
        /// <summary>
        /// Read only when a bad status line is reported, where its contents are appended to the
        /// error message.
        /// </summary>
        public static java.lang.StringBuffer Buffer = new java.lang.StringBuffer();
        /// <summary>
        /// Target of the socket, set by setServer from full URLs. mPort starts at 8080 from
        /// initMembers, while setServer uses 80 for a host given without a port.
        /// </summary>
        public System.String mServer;
        public int mPort;
        /// <summary>
        /// The socket and its two streams are opened on first use by getSocket, getInputStream and
        /// getOutputStream and kept until reset, so consecutive requests reuse one connection.
        /// </summary>
        public SocketConnection mSocket;
        public DataInputStream mDataInputStream;
        public OutputStream mOutputStream;

        public ProgressListener mProgressListener;

        public RandomJava mRandom;
        public SealLight mSeal;
        /// <summary>
        /// Static, so every instance shares it. While it is true, readBlockFromStream and the chunk
        /// loop in readResponseData stop reading, and readBlockFromStream then clears it and throws
        /// InterruptedException. getOrPostInternal clears it before each request.
        /// </summary>
        public static bool mBreak = false;

        public  String last_break;

        public System.String[] pre_uris;
        public int pre_counter;
        public System.String[] post_uris;
        public int post_counter;

        private void initMembers()
        {
            mPort = 8080;
            pre_uris = new System.String[4];
            post_uris = new System.String[4];
        }

        public HttpConnectionEx()
        {
            initMembers();
        }

        public class ResponseInfo : ObjectJava
        {

            public MyHashtable mHeaderProperties;

            /// <summary>
            /// True unless the status line said HTTP/1.0: readResponseHeader stores the version as
            /// "10" or "11". Without a header table the result is false.
            /// </summary>
            public virtual bool canKeepConnection()
            {
                if (mHeaderProperties == null) return false;
                return (mHeaderProperties.getInt("httpversion") == 10) ? false : true;
            }
        }

        public class Response : ObjectJava
        {
            public System.String mUri;
            public MyHashtable mResponseProperties;
            public byte[] mResponseData;
        }

        /// <summary>
        /// Tries the request at most twice. An interruption resets the connection and is passed on.
        /// An HttpException (a status other than 200) is passed on at once with no retry. Any other
        /// failure resets the connection and tries again on a new socket. If both tries fail that
        /// way, null is returned instead of an exception.
        /// </summary>
        public virtual System.Byte[] getOrPost(System.String uri, System.Byte[] data_to_post,
            System.String[] additionalHeaderLines,
            ResponseInfo ret_responseinfo)
        {
            // Holds the object's monitor for the whole retry loop, so calls on one instance run
            // one after another; the nested locks in the internal methods are re-entered by the
            // same thread.
            lock (this)
            {
                byte[] ret = null;
                int MAX_TRIES = 2;
                for (int i_try = 0; i_try < MAX_TRIES; i_try++)
                {
                    try
                    {
                        ret = getOrPostInternal(uri, data_to_post, additionalHeaderLines, ret_responseinfo);
                        break;
                    }
                    catch (InterruptedException e)
                    {
                        reset();
                        throw e;
                    }
                    catch (HttpException he)
                    {
                        throw he;
                    }
                    catch (Exception e)
                    {
                        reset();
                    }
                }
                return ret;
            }
        }

        public virtual void setProgressListener(ProgressListener listener)
        {
            this.mProgressListener = listener;
        }

        public static HttpConnectionEx getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new HttpConnectionEx();
            }
            return mInstance;
        }

        /// <summary>
        /// Closes the shared connection and drops both the instance and the cached suffix, so the
        /// next getInstance builds a fresh object.
        /// </summary>
        public static void initStatic()
        {
            if (mInstance != null)
            {
                mInstance.reset();
            }
            mInstance = null;
            mConnectionSuffix = null;
        }

        /// <summary>
        /// Fills len bytes with the low eight bits of successive random ints; the generator is
        /// created on first use and reused afterwards.
        /// </summary>
        public virtual byte[] createRandomPad(int len)
        {
            if (mRandom == null) mRandom = new RandomJava();
            byte[] pad = new byte[len];
            for (int i = 0; i < pad.Length; i++)
            {
                pad[i] = (byte)mRandom.nextInt();
            }
            return pad;
        }

        /// <summary>
        /// Keeps one SealLight per connection object. Each call re-keys and resets that same
        /// instance, so a seal returned earlier changes when this is called again.
        /// </summary>
        public virtual SealLight getSeal(byte[] key)
        {
            if (mSeal == null) mSeal = new SealLight();
            mSeal.seal_key(key, 0);
            mSeal.seal_reset();
            return mSeal;
        }

        /// <summary>
        /// Reads exactly len bytes or fails. A negative read result throws EOFException, and a
        /// negative len throws. More than 1000 reads that return zero bytes report progress 0 and
        /// throw. A len of 0 returns an empty array, and null input returns null.
        /// </summary>
        public virtual byte[] readBlockFromStream(InputStream istr, int len)
        {
            byte[] ret = null;
            if (istr != null)
            {
                if (len < 0)
                {
                    throw new Exception("readBlockFromStream - invalid length: " + len);
                }
                ByteArrayOutputStream received = new ByteArrayOutputStream();
                int total_read = 0;
                // Progress unit in bytes: len 50,000 gives a span of 500, so percent_total_read is
                // total_read/500. The listener is told only when that value has grown by at least
                // 5 since the last report.
                int percent_span = len / 100;  //percent of a stream of 100 percents
                if (percent_span < 1) percent_span = 1;
                int percent_read = 0;

                int zero_reads = 0;
                // Set to a tenth of len, at least 1, and used only to size the read buffer. Len
                // 50,000 gives a 5,000-byte buffer, while len 200,000 would give 20,000 and is
                // capped at 8,192.
                int one_percent_of_stream = len / 10;
                if (one_percent_of_stream < 1) one_percent_of_stream = 1;

                // the buffer grows with the data actually received, not with the announced length
                byte[] buf = new byte[one_percent_of_stream < 8192 ? one_percent_of_stream : 8192];

                while ((mBreak == false) && total_read < len)
                {
                    // Never asks for more than is still missing, so bytes of a following response
                    // on the same connection stay in the stream.
                    int block = (len - total_read) > buf.Length ? istr.read(buf, 0, buf.Length) : istr.read(buf, 0, len - total_read);

                    if (block < 0)
                    {
                        throw new EOFException("count err");
                    }
                    if (block > 0)
                    {
                        received.write(buf, 0, block);
                    }
                    total_read += block;

                    int percent_total_read = total_read / percent_span;
                    if (percent_total_read >= percent_read + 5)
                    {
                        if (mProgressListener != null)
                        {
                            mProgressListener.onStatusChanged(percent_total_read);
                        }
                        percent_read = percent_total_read;
                    }

                    if (block == 0) zero_reads++;

                    if (zero_reads > 1000)
                    {
                        if (mProgressListener != null)
                        {
                            mProgressListener.onStatusChanged(0);
                        }
                        throw new Exception("readBlockFromStream - Ermergeny exit, read 0 bytes to often!");
                    }
                }
                // 100 is reported after the loop, also when the loop stopped because mBreak was
                // set.
                if (mProgressListener != null)
                {
                    mProgressListener.onStatusChanged(100);
                }

                // Clearing the flag before throwing lets the next request start without a stale
                // break.
                if (mBreak)
                {
                    mBreak = false;
                    throw new InterruptedException();
                }
                ret = received.toByteArray();
            }
            return ret;
        }

        /// <summary>
        /// Runs one request on the current connection and returns the whole body. A missing
        /// ret_responseinfo is replaced by a local one, because readResponseData needs the header
        /// table stored into it.
        /// </summary>
        public virtual System.Byte[] getOrPostInternal(System.String uri, System.Byte[] data_to_post,
            System.String[] additionalHeaderLines,
            ResponseInfo ret_responseinfo)
        {
            lock (this)
            {
                mBreak = false;
                // A one-element array, so getOrPostStreamInternal can hand back the Content-Length
                // value as an out value.
                int[] contentLen = new int[1];

                if (ret_responseinfo == null) ret_responseinfo = new ResponseInfo();

                DataInputStream istr = getOrPostStreamInternal(uri, data_to_post, additionalHeaderLines, contentLen, ret_responseinfo);

                byte[] ret = readResponseData(istr, contentLen[0], ret_responseinfo.mHeaderProperties);

                return ret;
            }
        }

        /// <summary>
        /// For chunked transfer, each chunk is a hex size line, then that many bytes, then a line
        /// break; a size line "1a" reads 26 bytes. A zero size ends the body. Otherwise exactly
        /// contentLen bytes are read. Null input gives null.
        /// </summary>
        public virtual byte[] readResponseData(InputStream istr, int contentLen, MyHashtable headerProperties)
        {
            if (istr == null) return null;

            bool chunkedFormat = StringEx.toLowerCase(headerProperties.getString("Transfer-Encoding")).Equals("chunked");
            if (chunkedFormat)
            {
                ByteArrayOutputStream baos = new ByteArrayOutputStream();
                while (mBreak == false)
                {
                    String lenHex = readLineHeader(istr);

                    int len = StringHelper.hex2int(lenHex);
                    if (len == 0)
                    {
                        // Consumes any trailer lines and the blank line that ends the body.
                        while (!StringHelper.isNullOrEmpty(readLineHeader(istr))) { }
                        break;
                    }
                    byte[] array2 = readBlockFromStream(istr, len);
                    baos.write(array2, 0, array2.Length);
                    // Consumes the CRLF that closes each chunk's data, so the next loop pass
                    // starts at a size line.
                    if (mBreak == false) readLineHeader(istr);
                }
                return baos.toByteArray();
            }
            else
            {
                return readBlockFromStream(istr, contentLen);
            }
        }

        public virtual DataInputStream getOrPostStreamInternal(System.String uri, 
            byte[] data_to_post,
            System.String[] additionalHeaderLines,
            int[] ret_contentLength,
            ResponseInfo ret_responseinfo)
        {
            lock (this)
            {
                if (StringEx.startsWith(uri, "http://"))
                {
                    System.String[] hostAndRequestString = splitUrl(uri);

                    setServer(hostAndRequestString[0]);

                    uri = hostAndRequestString[1];
                }

                if (mServer == null) throw (new Exception("No Host specified, either pass a fully http url, or specify a server during construction!"));

                OutputStream ostr = getOutputStream();
                DataInputStream istr = getInputStream();

                if (ostr == null || istr == null) return null;

                writeRequest(ostr, mServer, uri, additionalHeaderLines, data_to_post);

                MyHashtable headerProperties = readResponseHeader(istr);
                if (ret_responseinfo != null)
                    ret_responseinfo.mHeaderProperties = headerProperties;

                int contentLen = headerProperties.getInt("Content-Length");

                // writeRequest sends the path as a FeedbackUrl header. If the server echoes one
                // back, it must match this request's path, so a reply to another request on the
                // shared connection is refused. This plain exception makes getOrPost reset and
                // retry.
                System.String feedbackUrl = (System.String)((java.util.Hashtable)headerProperties).get("FeedbackUrl");

                if (feedbackUrl != null
                    && StringEx.Length(feedbackUrl) > 0
                    && (!uri.Equals(feedbackUrl)))
                {
                        throw new System.Exception("FeedbackUrl check failed: requested URL: \"" + uri + "\" got-feedback: \"" + feedbackUrl + "\"!");
                }


                if (!headerProperties.get("responsecode").Equals("200"))
                {
                    // Skips the bytes available at this moment before the HttpException is thrown;
                    // getOrPost passes that exception straight through.
                    istr.skip(istr.available());
                    throw new HttpException(headerProperties.getInt("responsecode"), "Failed: " + headerProperties.get("responsecode") + " " + headerProperties.get("responseinfo") + " \"" + mServer + uri + "\"");
                }

                // This check runs only after the request has been sent and its header read.
                if (ret_contentLength == null || ret_contentLength.Length != 1)
                {
                    throw new System.Exception("ret_contentLength must not be null and size must be 1!");
                }

                ret_contentLength[0] = contentLen;

                return istr;
            }
        }

        /// <summary>
        /// Pipelines a batch: every request is first written as a GET, then the responses are read
        /// in the same order and each is checked like a single request. Any failure throws, with no
        /// retry here. A null stream makes the whole batch return null.
        /// </summary>
        public virtual Response[] getOrPostMulti(System.String[] uris)
        {
            lock (this)
            {
                int i;

                Response[] ret = new Response[uris.Length];

                for (i = 0; i < uris.Length; i++)
                {
                    System.String uri = uris[i];
                    ret[i] = new Response();
                    ret[i].mUri = uri;

                    if (StringEx.startsWith(uri, "http://"))
                    {
                        System.String[] hostAndRequestString = splitUrl(uri);

                        // A URL naming another host than earlier ones in the batch is refused,
                        // since switching the socket would drop the requests already sent.
                        if (setServer(hostAndRequestString[0]) && i > 0)
                        {
                            throw new System.Exception("Multi - all URLs of a batch must name the same host and port: \"" + uris[i] + "\"!");
                        }

                        uri = hostAndRequestString[1];
                        ret[i].mUri = uri;
                    }

                    if (mServer == null) throw new System.Exception("No Host specified, either pass a fully http url, or specify a server during construction!");

                    OutputStream ostr = getOutputStream();

                    if (ostr == null) return null;

                    writeRequest(ostr, mServer, uri, null, null);
                }
                for (i = 0; i < uris.Length; i++)
                {
                    DataInputStream istr = getInputStream();

                    if (istr == null) return null;

                    Response response = ret[i];

                    response.mResponseProperties = readResponseHeader(istr);
                    int contentLen = response.mResponseProperties.getInt("Content-Length");

                    System.String feedbackUrl = (System.String)response.mResponseProperties.get("FeedbackUrl");

                    if (feedbackUrl != null 
                        && StringEx.Length(feedbackUrl) > 0 
                        && (!response.mUri.Equals(feedbackUrl)))
                    {
                        throw new System.Exception("Multi - FeedbackUrl check failed: requested URL: \"" + response.mUri + "\" got-feedback: \"" + feedbackUrl + "\"!");
                    }


                    // A failed status resets the connection before throwing, because the responses
                    // still queued behind it would no longer line up with their requests.
                    if (!response.mResponseProperties.get("responsecode").Equals("200"))
                    {
                        this.reset();
                        throw new HttpException(response.mResponseProperties.getInt("responsecode"), "Failed: " + response.mResponseProperties.get("responsecode") + " " + response.mResponseProperties.get("responseinfo") + " \"" + mServer + response.mUri + "\"");
                    }

                    response.mResponseData = readResponseData(istr, contentLen, response.mResponseProperties);
                }

                return ret;
            }
        }

        /// <summary>
        /// Closes the input stream, output stream and socket, each in its own try so one failing
        /// close does not stop the others. It then nulls all three, so the next call opens a new
        /// connection.
        /// </summary>
        public virtual void reset()
        {
            lock (this)
            {
                if (mDataInputStream != null)
                {
                    try
                    {
                        mDataInputStream.close();
                    }
                    catch (Exception e)
                    {
                    }
                }
                if (mOutputStream != null)
                {
                    try
                    {
                        mOutputStream.close();
                    }
                    catch (Exception e)
                    {
                    }
                }
                if (mSocket != null)
                {
                    try
                    {
                        mSocket.close();
                    }
                    catch (Exception e)
                    {
                    }
                }

                mDataInputStream = null;
                mOutputStream = null;
                mSocket = null;
            }
        }

        /// <summary>
        /// Opening either stream also opens the socket if needed, and both stream getters share
        /// that one socket.
        /// </summary>
        public virtual DataInputStream getInputStream()
        {
            if (mDataInputStream == null)
            {
                getSocket();
                if (mSocket != null)
                {
                    mDataInputStream = mSocket.openDataInputStream();
                }
            }
            return mDataInputStream;
        }

        public virtual OutputStream getOutputStream()
        {
            if (mOutputStream == null)
            {
                getSocket();
                if (mSocket != null)
                {
                    mOutputStream = mSocket.openOutputStream();
                }
            }
            return mOutputStream;
        }

        public virtual SocketConnection getSocket()
        {
            lock (this)
            {
                if (mSocket == null)
                {
                    System.String socketString = "socket://" + mServer + ":" + mPort;
                    try
                    {
                        mSocket = (SocketConnection)Connector.open(socketString, Connector.READ_WRITE, true);
                        if (mSocket != null)
                            mSocket.setSocketOption(2, 3 * 1000);
                    }
                    catch (Exception e)
                    {
                        Log.logErrorNoUi("Socket Err", e);
                    }
                }
                return mSocket;
            }
        }

        /// <summary>
        /// Splits an optional :port off srv, defaulting to 80, so "host:8080" sets port 8080 and
        /// server "host". Returns true and resets the connection when either part differs from the
        /// current target. The first call always counts as a change, because mServer starts null.
        /// </summary>
        public virtual bool setServer(System.String srv)
        {
            bool change = false;

            int port = 80;

            int iPort = StringEx.indexOf(srv, ":");
            if (iPort >= 0)
            {
                port = IntegerJava.valueOf(StringEx.substring(srv, iPort + 1)).intValue();
                srv = StringEx.substring(srv, 0, iPort);
            }

            if (mPort != port)
            {
                mPort = port;
                change = true;
            }

            if (mServer == null || !mServer.Equals(srv))
            {
                mServer = srv;
                change = true;
            }

            if (change == true)
            {
                reset();
            }

            return change;
        }

        public static System.String[] splitUrl(System.String url)
        {
            if (!StringEx.startsWith(url, "http://"))
            {
                throw (new Exception("Unkown protcol, must start with http://!"));
            }
            int slashIndex = StringEx.indexOf(url, "/", 7);
            if (slashIndex <= 0)
            {
                throw (new Exception("Could not extract host from url \"" + url + "\""));
            }
            System.String[] ret = {StringEx.toLowerCase(StringEx.substring(url, 7, slashIndex)),
					   StringEx.substring(url, slashIndex)};
            return ret;
        }

        /// <summary>
        /// Writes GET when data is null, otherwise POST with a Content-Length of data.Length. Extra
        /// header lines are written as given, each followed by CRLF. The header, ended by an empty
        /// line, is written in one piece, then the body, then a flush.
        /// </summary>
        public static void writeRequest(OutputStream ostr, System.String host,
                                        System.String url,
                                        System.String[] additionalHeaderLines,
                                        byte[] data)
        {
            java.lang.StringBuffer request = new java.lang.StringBuffer();
            if (data == null)
            {
                request.append("GET ");
            }
            else
            {
                request.append("POST ");
            }
            request.append(url);
            request.append(" HTTP/1.1\r\n");
            request.append("Host: ");
            request.append(host);
            request.append("\r\n");
            if (data != null)
            {
                request.append("Content-Length: ");
                request.append(java.lang.StringJava.valueOf(data.Length));
                request.append("\r\n");
            }
            if (additionalHeaderLines != null)
            {
                for (int i = 0; i < additionalHeaderLines.Length; i++)
                {
                    request.append(additionalHeaderLines[i]);
                    request.append("\r\n");
                }
            }
            request.append("User-agent: ape\r\n");
            request.append("Accept: text/html, image/png, image/jpeg, image/gif, */*;q=0.1\r\n");
            // Asks the server to keep the socket open, which the reused connection depends on.
            request.append("Connection: keep-alive\r\n");
            // Checked against the request path when a response echoes it back.
            request.append("FeedbackUrl: ");
            request.append(url);
            request.append("\r\n");

            request.append("\r\n");
            ostr.write(StringEx.getBytes(request.ToString()));
            if (data != null)
            {
                ostr.write(data);
            }

            ostr.flush();
        }

        /// <summary>
        /// Reads one line byte by byte, casting each byte to a char, and returns it without CR and
        /// LF. A line ends at CRLF or at end of stream. A LF not preceded by CR is dropped without
        /// ending the line. After 1,002 bytes without a line end, an exception is thrown.
        /// </summary>
        public virtual System.String readLineHeader(InputStream istr)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            char last_char = ' ';

            int loop_count = 1000;
            do
            {
                int i = istr.read();
                if (i < 0)
                {
                    break;
                }
                char ch = (char)i;
                if (ch == '\n')
                {
                    if (last_char == '\r')
                    {
                        break;
                    }
                }
                else
                {
                    if (ch != '\r'){
                        sb.Append(ch);
                    }
                }
                last_char = ch;
            }
            while (loop_count-- >= 0);
            if (loop_count < -1)
            {
                throw new Exception("No valid header line found within 1000 bytes.");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses the status line, then header lines up to the empty line, into one table.
        /// "HTTP/1.1 404 Not Found" stores responsecode "404", responseinfo "Not Found" and
        /// httpversion "11". A status line not starting with HTTP/1.0 or HTTP/1.1 throws. Each
        /// header is split at its first colon, with the value trimmed and the name kept as sent.
        /// </summary>
        public virtual MyHashtable readResponseHeader(InputStream istr)
        {
            MyHashtable headerProperties = new MyHashtable();
            System.String line = readLineHeader(istr);

            int version_unkown = 0;
            int version_1_0 = 10;
            int version_1_1 = 11;
            
            
            int httpversion = StringEx.startsWith(line, "HTTP/1.1") ? version_1_1 : 
                StringEx.startsWith(line, "HTTP/1.0") ? version_1_0 : 
                version_unkown;
            if (httpversion == version_unkown)
            {
                throw new Exception("Response does not start with HTTP/1.X: \"" + line + "\" EE:" + Buffer + "");
            }

            int code = IntegerJava.valueOf(StringEx.substring(line, 9, 12)).intValue();

            System.String info = StringEx.substring(line, 13);

            headerProperties.put("responsecode", "" + code);
            headerProperties.put("responseinfo", info);
            headerProperties.put("httpversion", "" + httpversion);

            while ((line = readLineHeader(istr)) != null)
            {
                // The empty line ends the header, and the body starts right after it in the
                // stream.
                if (StringEx.Length(line) == 0) break;
                int di = StringEx.indexOf(line, ":");
                headerProperties.put(StringEx.substring(line, 0, di), StringEx.trim(StringEx.substring(line, di + 1)));
            }
            return headerProperties;
        }

        /// <summary>
        /// Uses the platform HttpConnection instead of the shared socket. Returns true whenever a
        /// GET completes, whatever the status code; any exception is logged and gives false. The
        /// stream and connection are closed in either case.
        /// </summary>
        public static System.Boolean ping(System.String url)
        {
            HttpConnection connection = null;
            InputStream inputStream = null;

            try
            {
                connection = (HttpConnection)Connector.open(url);
                connection.setRequestMethod("GET");
                inputStream = connection.openInputStream();
                connection.getResponseCode();
            }
            catch (Exception e)
            {
                Log.println("E: " + e + " url = " + url);
                return false;
            }
            finally
            {
                if (inputStream != null)
                {
                    try
                    {
                        inputStream.close();
                    }
                    catch (Exception e)
                    {
                    }
                }
                if (connection != null)
                {
                    try
                    {
                        connection.close();
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            return true;
        }

        public static System.String mConnectionSuffix;
        /* Der anzuhaengende String im Falle, dass der Server ueber eine
         * explizite IP Adresse angesprochen wird.
         */
        public static System.String getIPConnectionSuffix()
        {
            return "";
        }
    }
}
