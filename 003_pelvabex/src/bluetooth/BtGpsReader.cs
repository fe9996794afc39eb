/*
 * Opens a stream connection from a connection URL and exposes its input stream, plus an output
 * stream opened on first request, as a GPS reader. init stores the URL, then opens the connection
 * and its input stream, logging and rethrowing each failure; fromString passes a stored URL back
 * to init and ToString returns it. close shuts both streams and then the connection.
 */
using System;


namespace pelvabex.bluetooth
{
	using IMySerialize = pelvabex.util.IMySerialize;
	using IGpsReader = pelvabex.gps.IGpsReader;
	using Log = pelvabex.util.Log;
	using Application = pelvabex.apps.common.Application;

	public class BtGpsReader : java.lang.ObjectJava, IGpsReader, IMySerialize
	{
		public string mConnectionUrl;
		public javax.microedition.io.StreamConnection mConnection;

		public java.io.InputStream mInputStream;
		public java.io.OutputStream mOutputStream;

		private void initMembers()
		{
			mInputStream = null;
			mOutputStream = null;
		}

		public BtGpsReader()
		{
			initMembers();
		}

		public BtGpsReader(string bluetooth_connection_url)
		{
			initMembers();
			init(bluetooth_connection_url);
		}

		public virtual void init(string bluetooth_connection_url)
		{
			mConnectionUrl = bluetooth_connection_url;
			mConnection = null;
			try
			{
				mConnection = (javax.microedition.io.StreamConnection) javax.microedition.io.Connector.open(mConnectionUrl);
			}
			catch (Exception e)
			{
				Log.logErrorNoUi("BtGpsReader- open failed! Url:\"" + mConnectionUrl + "\"", e);
				throw e;
			}
			try
			{
				mInputStream = mConnection.openInputStream();
			}
			catch (Exception e)
			{
				Log.logErrorNoUi("BtGpsReader- openInputStream() failed! (" + mConnectionUrl + ")", e);
				// Closes the connection that was already opened before rethrowing, so a failed
				// input stream does not leave it open.
				if (mConnection != null)
				{
					mConnection.close();
				}
				throw e;
			}
		}

		public virtual void close()
		{
			// Each close has its own try, so a failure on one stream still lets the other stream
			// and the connection be closed; errors are dropped.
			try
			{
				if (mInputStream != null)
				{
					mInputStream.close();
				}
			}
			catch (Exception e)
			{
			}

			try
			{
				if (mOutputStream != null)
				{
					mOutputStream.close();
				}
			}
			catch (Exception e)
			{

			}

			try
			{
				if (mConnection != null)
				{
					mConnection.close();
				}
			}
			catch (Exception e)
			{

			}



			mOutputStream = null;
			mInputStream = null;
			mConnection = null;
			Application.gc();
		}


		public virtual string readLine()
		{
			// No lines are produced here, matching supportLines returning false; data comes
			// through getInputStream.
			return null;
		}

		public virtual bool supportLines()
		{
			return false;
		}

		public virtual java.io.InputStream getInputStream()
		{
			return mInputStream;
		}

		public virtual java.io.OutputStream getOutputStream()
		{
			// The lock makes concurrent first calls share one opened output stream; it needs a
			// connection already opened by init.
			lock (this)
			{
				if (mOutputStream == null)
				{
					mOutputStream = mConnection.openOutputStream();
				}
				return mOutputStream;
			}
		}


		public override string ToString()
		{
			return mConnectionUrl;
		}


		public virtual void fromString(string str)
		{
			init(str);
		}
	}

}
