/*
 * Sends POST requests to one fixed server URL and reads the replies. Each method handles the reply
 * body in its own way: a stream processor, an open stream returned to the caller, a copy into a
 * given output stream, or a string. Every request is built by createConnection, so all methods
 * share the extra headers from the table given at construction. Each method checks for status 200
 * before reading the reply and throws an IOException otherwise. Every method except
 * sendDataAndGetInputStreamContainer closes its streams and connection before returning.
 */
using System;
using java.io;
using java.lang;
using java.util;
using javax.microedition.io;
using pelvabex.io;
using HttpConnection = javax.microedition.io.HttpConnection;

namespace pelvabex.plugins.FileSync
{
	public class HttpConnectionHelper : ObjectJava
	{
		/** Additional request properties */
		public Hashtable mAdditionalRequestProperties;
		
		/** Url of the server. */
		public string mServerUrl;
		
		/** Current connection. */
		public HttpConnection mCurrentConnection;
		
		/** initMembers */
		private void initMembers()
		{
			mAdditionalRequestProperties = new Hashtable();
		}
		
		/** Constructor */
		public HttpConnectionHelper(string serverUrl, Hashtable props)
		{
			initMembers();
			mServerUrl = serverUrl;
			// props may be null; createConnection checks for that and then adds no extra headers.
			// The table reference is kept, so later changes to it affect the next request.
			mAdditionalRequestProperties = props;
		}
		
		/** Create Request */
		public virtual HttpConnection createConnection(int Length)
		{

			// The third argument asks for timeout exceptions; the cast assumes mServerUrl names an
			// HTTP connection.
			HttpConnection connection = (HttpConnection) Connector.open(mServerUrl, Connector.READ_WRITE, true);
			connection.setRequestMethod(HttpConnection.POST);
			
			/* Additional Request Properties indentifizieren */
			if (mAdditionalRequestProperties != null)
			{
				Enumeration keys = mAdditionalRequestProperties.keys();
				while (keys.hasMoreElements())
				{
					// Keys and values must be strings; any other type fails these casts.
					string key = (string) keys.nextElement();
					string val = (string) mAdditionalRequestProperties.get(key);
					connection.setRequestProperty(key, val);
				}
			}
			
			/* Add Length field */
			if (Length > 0)
			{
				// Only a positive Length sets Content-Length; the string-body methods pass 0, so
				// no header is set here.
				connection.setRequestProperty("Content-Length", "" + Length);
			}
			return connection;
		}
		
		/** process repsonse */
		public virtual void postData(InputStream istr, int Length, IInputStreamProcessor responseDataHandler)
		{
			HttpConnection connection = null;
			OutputStream ostr = null;
			DataInputStream dis = null;
			try
			{
				connection = createConnection(Length);
				// mCurrentConnection points at the request only while postData runs; the finally
				// block sets it back to null.
				mCurrentConnection = connection;
				// A null istr sends the POST with no body.
				if (istr != null)
				{
					ostr = connection.openOutputStream();
					FileIo.copyStreamContent(istr, ostr);
				}
				int status = connection.getResponseCode();
				// Any status other than 200 ends here; a 404, for example, throws "HTTP response
				// code: 404" after the finally block closes everything.
				if (status != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + status);
				}
				int length = (int) connection.getLength();
				
				// The handler must finish reading inside process, because the connection is closed
				// right after it returns.
				responseDataHandler.process(connection.openDataInputStream());
			}
			finally
			{
				// Each close has its own try, so one failing close neither skips the next nor
				// replaces an exception already in flight.
				try
				{
					if (ostr != null) ostr.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (dis != null) dis.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (connection != null) connection.close();
				}
				catch (System.Exception ignore)
				{ }
				mCurrentConnection = null;
			}
		}
		
		/** Send data and return input stream container with open connection. */
		public virtual InputStreamContainer sendDataAndGetInputStreamContainer(string data)
		{
			// The container takes the connection and both streams and is returned open; on
			// success, closing it is the caller's job.
			InputStreamContainerImpl istr = new InputStreamContainerImpl();
			try
			{
				HttpConnection connection = createConnection(0);
				istr.mConnection = connection;
				
				istr.mOutputStream = connection.openOutputStream();
				istr.mOutputStream.write(StringEx.getBytes(data));
				
				int status = connection.getResponseCode();
				if (status != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + status + " Url: " + mServerUrl);
				}
				
				istr.mInputStream = connection.openDataInputStream();
				return istr;
			}
			catch (System.Exception err)
			{
				// On any failure the partly filled container is closed before the exception is
				// passed on.
				istr.close();
				throw err;
			}
		}
		
		/** Store response data as file. */
		public virtual void storeData(string data, OutputStream ostr)
		{
			HttpConnection connection = null;
			OutputStream os = null;
			DataInputStream dis = null;
			try
			{
				connection = createConnection(0);
				
				os = connection.openOutputStream();
				os.write(StringEx.getBytes(data));
				
				int status = connection.getResponseCode();
				if (status != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + status + " Url: " + mServerUrl);
				}
				int length = (int) connection.getLength();
				// A reply without a positive length is refused even when the status is 200.
				if (length <= 0)
				{
					throw new IOException("Length not specified! " + length + " Url: " + mServerUrl);
				}
				
				dis = connection.openDataInputStream();
				// The caller's ostr receives the whole body and is left open; only this method's
				// own streams and connection are closed.
				FileIo.copyStreamContent(dis, ostr);
			}
			finally
			{
				try
				{
					if (os != null) os.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (dis != null) dis.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (connection != null) connection.close();
				}
				catch (System.Exception ignore)
				{ }
			}
		}
		
		/** Send data. */
		public virtual string sendData(string data)
		{
			HttpConnection connection = null;
			OutputStream ostr = null;
			DataInputStream dis = null;
			try
			{
				connection = createConnection(0);
				
				ostr = connection.openOutputStream();
				ostr.write(StringEx.getBytes(data));
				// Flushing before getResponseCode pushes the whole body out before the reply is
				// awaited.
				ostr.flush();

				int status = connection.getResponseCode();
				if (status != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + status);
				}
				int length = (int) connection.getLength();
				if (length <= 0)
				{
					throw new IOException("Length not specified! " + length);
				}
				
				dis = connection.openDataInputStream();
				// The buffer is sized from the reply length, e.g. 512 bytes. readFully blocks
				// until all of them arrive, or throws if the stream ends first.
				byte[] raw = new byte[length];
				dis.readFully(raw);
				
				return StringJava.createString(raw);
			}
			finally
			{
				try
				{
					if (ostr != null) ostr.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (dis != null) dis.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (connection != null) connection.close();
				}
				catch (System.Exception ignore)
				{ }
			}
		}
		
		/** Send data */
		public virtual string sendData(InputStream istr, int Length)
		{
			HttpConnection connection = null;
			OutputStream ostr = null;
			DataInputStream dis = null;
			try
			{
				// Unlike the string overload, the body comes from istr, and a positive Length
				// becomes the Content-Length header.
				connection = createConnection(Length);
				ostr = connection.openOutputStream();
				FileIo.copyStreamContent(istr, ostr);
				
				int status = connection.getResponseCode();
				if (status != HttpConnection.HTTP_OK)
				{
					throw new IOException("HTTP response code: " + status);
				}
				int length = (int) connection.getLength();
				if (length <= 0)
				{
					throw new IOException("Length not specified! " + length);
				}
				
				dis = connection.openDataInputStream();
				byte[] raw = new byte[length];
				dis.readFully(raw);
				
				return StringJava.createString(raw);
			}
			finally
			{
				try
				{
					if (ostr != null) ostr.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (dis != null) dis.close();
				}
				catch (System.Exception ignore)
				{ }
				try
				{
					if (connection != null) connection.close();
				}
				catch (System.Exception ignore)
				{ }
			}
		}
	}
}
