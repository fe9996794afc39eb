namespace pelvabex.io
{
	using Connection = javax.microedition.io.Connection;

	/// <summary>
	/// Wrap an stream and a connection.  
	/// if inputstream is needed later, store connection and stream in this container and close the stream (which will also close the connection).  
	/// The container can then be used to recreate the stream via imageConnection.openInputStream() call 
	/// 
	/// </summary>
	public class InputStreamContainerImpl : java.lang.ObjectJava, InputStreamContainer
	{
		public Connection mConnection;
		public java.io.OutputStream mOutputStream;
		public java.io.InputStream mInputStream;

		public virtual java.io.InputStream getInputStream()
		{
			return mInputStream;
		}

		public virtual void close()
		{
			try
			{
				if (mOutputStream != null)
				{
					mOutputStream.close();
				}
			}
			catch (System.Exception t)
			{
			}

			try
			{
				if (mInputStream != null)
				{
					mInputStream.close();
				}
			}
			catch (System.Exception t)
			{
			}

			try
			{
				if (mConnection != null)
				{
					mConnection.close();
				}
			}
			catch (System.Exception t)
			{
			}
		}
	}


}
