/*
 * Fetches records for a key from a web service over HTTP and lets callers step through them.
 * getRecords hex-encodes the key's UTF-8 bytes into the query and reads the whole response. It
 * checks the first line for OK or ERROR and parses each further line into a FileRecordImpl. The
 * result is a new NetRecordStore whose mValues and cursor mPos back the enumeration methods; the
 * object getRecords is called on is left unchanged.
 */
namespace pelvabex.db.net
{

    using System;
    using global::java.util;
    using pelvabex.io;
    using pelvabex.util;
    using Connection = global::javax.microedition.io.Connection;
    using Connector = global::javax.microedition.io.Connector;
    using ContentConnection = global::javax.microedition.io.ContentConnection;
    using HttpConnection = global::javax.microedition.io.HttpConnection;
    using InputConnection = global::javax.microedition.io.InputConnection;
    using InputStream = global::java.io.InputStream;

    public class NetRecordStore : global::java.lang.ObjectJava, global::pelvabex.db.FileRecordEnumeration
    {

        public virtual global::pelvabex.db.FileRecordEnumeration getRecords(string key)
        {
            // The key goes into the URL as the hex of its UTF-8 bytes, so any characters it holds
            // are carried as hex digits.
            string url = global::pelvabex.db.net.NetRecordStore.BaseUrl + global::pelvabex.util.StringHelper.bytes2hex(global::pelvabex.io.InputStreamReaderUtf8.getBytesUtf8(key));
            byte[] resultBytes = null;
            global::javax.microedition.io.HttpConnection c = null;
            global::java.io.InputStream iStrm = null;
            int resp;
            int length;
            try
            {
                c = (global::javax.microedition.io.HttpConnection)global::javax.microedition.io.Connector.open(url, global::javax.microedition.io.Connector.READ_WRITE, true);
                c.setRequestMethod(global::javax.microedition.io.HttpConnection.GET);
                resp = c.getResponseCode();
                iStrm = ((global::javax.microedition.io.InputConnection)c).openDataInputStream();
                length = (int)((global::javax.microedition.io.ContentConnection)c).getLength();
                // Any status other than 200, or a declared length over 2000000 bytes, fails with
                // an IOException naming the status.
                if (resp != global::javax.microedition.io.HttpConnection.HTTP_OK || length > 2000000)
                {
                    throw new global::java.io.IOException("HTTP response code: " + resp);
                }

                // A positive declared length is read in one readFully call on the data stream that
                // openDataInputStream returned.
                if (length > 0)
                {
                    resultBytes = new byte[length];
                    ((global::java.io.DataInputStream)iStrm).readFully(resultBytes);
                }
                else
                {
                    // A zero or unknown length is handled by reading 2048-byte chunks until end of
                    // stream.
                    byte[] buffer = new byte[2048];
                    global::java.io.ByteArrayOutputStream bytesOut = new global::java.io.ByteArrayOutputStream();
                    while (((length = iStrm.read(buffer)) != -1))
                    {
                        if (length > 0)
                        {
                            bytesOut.write(buffer, 0, length);
                        }
                    }

                    resultBytes = bytesOut.toByteArray();
                }
            }
            catch (global::java.io.IOException e)
            {
                throw e;
            }
            finally
            {
                // Closes the stream first, then the connection, ignoring close errors so any
                // exception from the body still propagates.
                if (iStrm != null)
                {
                    try
                    {
                        iStrm.close();
                    }
                    catch (global::java.io.IOException)
                    {
                    }
                }

                if (c != null)
                {
                    try
                    {
                        ((global::javax.microedition.io.Connection)c).close();
                    }
                    catch (global::java.io.IOException)
                    {
                    }
                }
            }

            if (resultBytes == null)
            {
                throw new global::System.Exception("Fehler beim Herstellen der Netzwerk-Verbindung!");
            }

            // The body is decoded as UTF-8 and read line by line.
            BufferedReader2 reader = new BufferedReader2(new pelvabex.io.InputStreamReaderUtf8(new global::java.io.ByteArrayInputStream(resultBytes)));
            NetRecordStore res = new NetRecordStore();
            res.mValues = new Vector();
            // The first line decides the outcome: if it is missing, an exception is thrown; ERROR
            // logs the text from index 6 on and returns an empty store; anything other than OK
            // throws.
            string header = reader.readLine();
            if (header == null)
            {
                throw new global::System.Exception("NetRecordStore Header missing!");
            }

            if (global::System.StringEx.startsWith(header, "ERROR"))
            {
                global::pelvabex.util.Log.logErrorNoUi("Fehler von Server: \"" + global::System.StringEx.substring(header, 6) + "\"!");
                return res;
            }

            if (!header.Equals("OK"))
            {
                throw new global::System.Exception("NetRecordStore unexpected header \"" + header + "\"");
            }

            for (; ; )
            {
                string line = reader.readLine();
                if (line == null)
                {
                    break;
                }

                // Each line is split on character 59 into at most 5 fields. Field 0 is the hex of
                // a UTF-8 name, field 1 hex-encoded bytes, and optional field 2 a hex description.
                // Fewer than two fields throws.
                string[] parts = pelvabex.util.StringHelper.split(line, 59, 5);
                if (parts.Length < 2)
                {
                    throw new global::System.Exception("NetFileRecord: Invalid Entry \"" + line + "\"");
                }

                string desc = parts.Length >= 3 ? global::java.lang.StringJava.createString(pelvabex.util.StringHelper.hex2bytes(parts[2])) : null;

                res.mValues.addElement(new FileRecordImpl(pelvabex.io.InputStreamReaderUtf8.getStringUtf8(pelvabex.util.StringHelper.hex2bytes(parts[0])), pelvabex.util.StringHelper.hex2bytes(parts[1]), desc));
            }

            return res;
        }

        private new void initMembers()
        {
            // -1 means before the first record, so the first getNextRecord reads index 0.
            this.mPos = -1;
        }

        /// <summary>
        /// True while a later record exists; with 3 records it holds for mPos -1, 0 and 1.
        /// </summary>
        public virtual bool hasNextElement()
        {
            if (this.mValues == null || this.mValues.size() == 0)
            {
                return false;
            }

            return this.mPos < this.mValues.size() - 1;
        }

        public virtual global::pelvabex.db.FileRecord getNextRecord()
        {
            // Advances, then reads, so mPos always points at the record last returned.
            this.mPos++;
            return (FileRecord)this.mValues.elementAt(this.mPos);
        }

        public virtual global::pelvabex.db.FileRecord getPreviousRecord()
        {
            // Steps back, then reads; hasPreviousElement allows this only while mPos is above 0.
            this.mPos--;
            return (FileRecord)this.mValues.elementAt(this.mPos);
        }

        public virtual bool hasPreviousElement()
        {
            if (this.mValues == null || this.mValues.size() == 0)
            {
                return false;
            }

            return this.mPos > 0;
        }

        public NetRecordStore()
        {
            this.initMembers();
        }

        public global::java.util.Vector mValues;

        public int mPos;

        /// <summary>
        /// Query prefix; the hex-encoded key is appended directly after it.
        /// </summary>
        public static string BaseUrl = "http://search.service.example/app/LocationSearch?key=";
    }
}
