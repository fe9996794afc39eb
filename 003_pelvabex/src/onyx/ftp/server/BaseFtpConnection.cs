using System;

using java.io;
using javax.microedition.io;
using pelvabex.io;

using onyx.ftp.server;

using java.lang;


namespace onyx.ftp.server
{
/// <summary>
/// Serves one control connection. run() reads commands until the client closes, stop() is called,
/// or an I/O error ends the session.
/// </summary>
public abstract class BaseFtpConnection : ObjectJava, Runnable, StreamConnectorObserver /*Sending Data to the client*/
{
	public FtpConfig mConfig;
	public FtpStatus mFtpStatus;
	public FtpDataConnection mDataConnection;
	public SocketConnection mControlSocket;
	public FtpWriter mWriter;
	public bool mbStopRequest;
	public VirtualDirectory mVirtualDirectory;
	/// <summary>
	/// mVirtualDirectory is not reset here because the constructor always assigns it.
	/// </summary>
	void initMembers()
	{
		mConfig = null;
		mFtpStatus = null;
		mDataConnection = null;
		mControlSocket = null;
		mWriter = null;
		mbStopRequest = false;
	}

	/**
	 * The constructor
	 * Creates instances for the configuration, connection and the data listener
	 * Here we set our object to listen to the data and control connections
	 *
	 * @param ftpConfig Different configuration items for the Server
	 * @param soc This is the main control connection
	 */
	public BaseFtpConnection(FtpConfig ftpConfig, SocketConnection soc)
	{
		initMembers();
		mConfig = ftpConfig;
		mFtpStatus = mConfig.getStatus();
		mControlSocket = soc;
		mVirtualDirectory = mConfig.createVirtualDirectory();
	}

	/**
	 * This is the main body of the class.
	 * This is where we listen for new requests from the control connection
	 * and process it.
	 *
	 */
	public virtual void run()
	{
		BufferedReader2 reader = null;
		try
		{
			mConfig.getLogger().info("Handling new request from " + mControlSocket.getLocalAddress());
			// Created before the first command so that the finally block has a data connection to
			// dispose.
			mDataConnection = new FtpDataConnection(mConfig);

			InputStream s = mControlSocket.openInputStream();
			reader = new BufferedReader2(new InputStreamReaderAscii(s));
			mWriter = new FtpWriter(mControlSocket, mConfig);
			// The 220 greeting goes out before any command is read.
			mWriter.write(mFtpStatus.getResponse(220, null, null));

			String commandLine;

			// The flag is only checked after a line is handled, so stop() also closes the socket
			// to end a blocked readLine.
			do
			{
				commandLine = reader.readLine();
				// A null line means the client closed the connection. Leaving the loop still runs
				// the cleanup in finally.
				if (commandLine == null) break;
				// Blank lines are skipped without a reply.
				if (! commandLine.Equals(""))
				{
					FtpRequest request = new FtpRequest(commandLine);
					service(request, mWriter);
				}
			} while (! mbStopRequest);
		}
		catch (Exception ex)
		{
			mConfig.getLogger().warn(ex);
		}
		finally
		{
			IoUtils.close(reader);
			IoUtils.close(mWriter);
			closeCurrentConnection();
		}
	}

	/**
	 * This method closes the data connection.
	 */
	public virtual void closeCurrentConnection()
	{
		//Closing Dataconnection if it is connected or cleanly disconnecting from a PASV request
		if (mDataConnection != null)
		{
			mDataConnection.dispose();
		}
	}

	/**
	 * @return the virtual directory primary to the connection.
	 */
	public virtual VirtualDirectory getVirtualDirectory()
	{
		return mVirtualDirectory;
	}

	/**
	 * Executes a single request; I/O errors are passed on to the caller.
	 */
	public virtual void service(FtpRequest request, FtpWriter writer)
	{
		try
		{
			String command = request.getCommand();

			mConfig.getLogger().debug("FTP-Command received: " + request.getCommand());
			executeCommandByName(command, request, writer);

		}
		catch (IOException e)
		{
			// On an IOException the client gets 500 and the exception ends run(). Other exceptions
			// get 500 and are only logged, so the session goes on.
			writer.write(mFtpStatus.getResponse(500, request, null));
			throw e;
		}
		catch (Exception ex)
		{
			writer.write(mFtpStatus.getResponse(500, request, null));
			mConfig.getLogger().warn(ex);
		}
	}

	/**
	 * This method checks if a particular request is to be
	 * allowed or should be forbidden
	 *
	 *
	 * @return true If permission is granted
	 *
	 */
	public virtual bool hasPermission(FtpRequest request)
	{
		// The base version allows every request. Subclasses override it to restrict.
		return true;
	}

	public virtual void stop()
	{
		mbStopRequest = true;
		if (mDataConnection != null)
		{
			mDataConnection.dispose();
			// Nulled so that closeCurrentConnection in run's finally does not dispose it a second
			// time.
			mDataConnection = null;
		}
		if (mControlSocket != null)
		{
			try
			{
				mControlSocket.close();
			}
			catch (Exception ex)
			{
				mConfig.getLogger().warn(ex);
			}
			mControlSocket = null;
		}
	}
	public virtual bool isClosed()
	{
		// Reflects the stop request, not the socket state, and is true only after stop().
		return mbStopRequest;
	}
	/// <summary>
	/// This is a no-op here.
	/// </summary>
	public virtual void dataTransferred(int sz) {}

	public virtual FtpConfig getConfig()
	{
		return mConfig;
	}

	public virtual FtpStatus getStatus()
	{
		return mFtpStatus;
	}
	public abstract void executeCommandByName(String command_name, FtpRequest request, FtpWriter writer);
} //The End.
} //The end
