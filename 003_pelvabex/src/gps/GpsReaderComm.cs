/*
 * Reads text lines from a serial comm port opened through the Java ME Connector, and writes start
 * and stop command strings to the same port. connect opens the connection, then the input stream
 * with its line reader, then the output stream. If a later step fails, the earlier ones are closed
 * and nulled and connect returns false. The URL constructor and fromString both call connect and
 * then sendStart when connect succeeds. readLine counts consecutive empty reads and gives up with
 * an IOException. close undoes everything in reverse, ignoring errors at each step.
 */
using System;
using java.lang;
using java.io;

namespace pelvabex.gps
{
    public class GpsReaderComm : ObjectJava, IGpsReader, pelvabex.util.IMySerialize
    {
        /// <summary>
        /// Passed to Connector.open by connect; ToString returns it and fromString sets it, so it
        /// doubles as the serialized form of the reader.
        /// </summary>
        public string mConnectionUrl;
        public javax.microedition.io.CommConnection mConnection;
        public InputStream mInputStream;
        public OutputStream mOutputStream;
        /// <summary>
        /// Set only by a successful connect; readLine reads through it.
        /// </summary>
        public pelvabex.io.BufferedReader2 mReader;
        /// <summary>
        /// When true, the URL constructor sends the start command after connecting and close sends
        /// the stop command before closing.
        /// </summary>
        public bool mSendStartStop;

        /// <summary>
        /// Counts consecutive null results from readLine; any non-null line resets it to 0.
        /// initMembers leaves it alone, so it starts at the default 0.
        /// </summary>
        public int errCounter;

        /// <summary>
        /// mConnection and errCounter are not touched here and keep their defaults.
        /// </summary>
        private void initMembers()
        {
            mConnectionUrl = null;
            mInputStream = null;
            mOutputStream = null;
            mReader = null;
            mSendStartStop = false;
        }

        public GpsReaderComm()
        {
            initMembers();
        }

        /// <summary>
        /// Connects at once; the start command goes out only if connect returned true and
        /// send_start_stop is set.
        /// </summary>
        public GpsReaderComm(string url, bool send_start_stop)
        {
            initMembers();

            mConnectionUrl = url;
            mSendStartStop = send_start_stop;

            if (connect() && mSendStartStop)
            {
                sendStart();
            }
        }

        /// <summary>
        /// Writes the command bytes, CR LF included, and flushes so the device gets them
        /// immediately; any exception, including one from an unset stream, is logged and turned
        /// into false.
        /// </summary>
        public virtual bool sendStart()
        {
            string startString = "$STA\r\n";
            try
            {
                mOutputStream.write(startString.getBytes());
                mOutputStream.flush();
            }
            catch (System.Exception e)
            {
                pelvabex.util.Log.logErrorNoUi("Unable to send start command");
                return false;
            }
            return true;
        }

        public virtual bool sendStop()
        {
            string startString = "$STO\r\n";
            try
            {
                mOutputStream.write(startString.getBytes());
                mOutputStream.flush();
            }
            catch (System.Exception e)
            {
                pelvabex.util.Log.logErrorNoUi("Unable to send stop command");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A null line is tolerated up to 19 times in a row; the 20th consecutive null throws.
        /// Example: 19 nulls and then a real line reset the count to 0 with no exception.
        /// </summary>
        public virtual string readLine()
        {
            string line = mReader.readLine();

            if (line == null)
            {
                errCounter++;
                if (errCounter == 20)
                    throw new IOException("Comm IO reached!");
            }
            else
                errCounter = 0;

            return line;
        }

        /// <summary>
        /// Tells callers that readLine yields whole lines.
        /// </summary>
        public virtual bool supportLines()
        {
            return true;
        }

        /// <summary>
        /// Each later stage cleans up what the earlier stages opened, so a false result leaves
        /// mConnection and the streams null.
        /// </summary>
        public virtual bool connect()
        {
            try
            {
                mConnection = (javax.microedition.io.CommConnection)javax.microedition.io.Connector.open(mConnectionUrl);
            }
            catch (System.Exception e)
            {
                mConnection = null;
                pelvabex.util.Log.logErrorNoUi("Unable to open port \"" + mConnectionUrl + "\" " + e);
                return false;
            }
            try
            {
                mInputStream = ((javax.microedition.io.InputConnection)mConnection).openInputStream();
                mReader = new pelvabex.io.BufferedReader2(new InputStreamReader(mInputStream), 160);
            }
            catch (System.Exception e)
            {
                // The input stream failed, so the already open connection is closed; close errors
                // are ignored and the field is nulled in finally either way.
                mInputStream = null;
                try
                {
                    ((javax.microedition.io.Connection)mConnection).close();
                }
                catch (System.Exception e2)
                {
                }
                finally
                {
                    mConnection = null;
                }
                pelvabex.util.Log.logErrorNoUi("Unable to open input stream");
                return false;
            }
            try
            {
                mOutputStream = ((javax.microedition.io.OutputConnection)mConnection).openOutputStream();
            }
            catch (System.Exception e)
            {
                // The output stream failed, so both the input stream and the connection are
                // closed, each in its own try so one failure does not skip the other.
                mOutputStream = null;
                try
                {
                    mInputStream.close();
                }
                catch (System.Exception e2)
                {
                }
                finally
                {
                    mInputStream = null;
                }
                try
                {
                    ((javax.microedition.io.Connection)mConnection).close();
                }
                catch (System.Exception e2)
                {
                }
                finally
                {
                    mConnection = null;
                }
                pelvabex.util.Log.logErrorNoUi("Unable to open output stream");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each step has its own try so one failing close does not stop the rest. Stop is sent
        /// first because sendStop needs the output stream that is closed next.
        /// </summary>
        public virtual void close()
        {
            try
            {
                if (mConnection != null)
                {
                    if (mSendStartStop)
                        sendStop();
                }
            }
            catch (System.Exception e)
            {
            }
            try
            {
                if (mInputStream != null)
                    mInputStream.close();
            }
            catch (System.Exception e)
            {
            }
            try
            {
                if (mOutputStream != null)
                    mOutputStream.close();
            }
            catch (System.Exception e)
            {
            }
            try
            {
                if (mConnection != null)
                    ((javax.microedition.io.Connection)mConnection).close();
            }
            catch (System.Exception e)
            {
            }

            // Nulling the fields makes a second close skip every step.
            mOutputStream = null;
            mInputStream = null;
            mConnection = null;

            // Asks the application to run garbage collection after the port is released.
            pelvabex.apps.common.Application.gc();
        }

        #region IMySerialize Members

        public virtual InputStream getInputStream()
        {
            return mInputStream;
        }

        /// <summary>
        /// Opens the output stream lazily under a lock on this instance when connect has not set
        /// it; later calls return the same stream.
        /// </summary>
        public virtual OutputStream getOutputStream()
        {
            lock (this)
            {
                if (mOutputStream == null)
                    mOutputStream = ((javax.microedition.io.OutputConnection)mConnection).openOutputStream();

                return mOutputStream;
            }
        }

        #endregion

        #region Object Members

        /// <summary>
        /// Returns the URL so fromString can rebuild an equal reader from it.
        /// </summary>
        public override string ToString()
        {
            return mConnectionUrl;
        }

        #endregion

        #region IMySerialize Members

        /// <summary>
        /// Unlike the URL constructor, this sends the start command whenever connect succeeds,
        /// whatever mSendStartStop holds.
        /// </summary>
        public virtual void fromString(string str)
        {
            mConnectionUrl = str;
            if (connect())
            {
                sendStart();
            }
        }

        #endregion
    }
}
