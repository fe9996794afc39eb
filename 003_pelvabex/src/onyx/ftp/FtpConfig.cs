using System;
using onyx.ftp.server;
using pelvabex.util;

namespace onyx.ftp
{
	/// <summary>
	/// Settings of one FTP server: the port it listens on, the folder (file:/// URL) it shares as
	/// its root, the address it tells clients for passive transfers, its reply texts and its log.
	/// </summary>
	public class FtpConfig : java.lang.ObjectJava
	{
		public int mServerPort;
		public string mRootDirectory;
		public string mSelfAddress;
		public FtpStatus mStatus;
		public Logger mLogger;

		/// <summary>
		/// port 0 lets the system pick a free port; the server then reports it by getLocalPort.
		/// </summary>
		public FtpConfig(int port, string rootDirectory)
		{
			mServerPort = port;
			mRootDirectory = rootDirectory;
			mSelfAddress = null;
			mStatus = new FtpStatus();
			mLogger = new Logger();
		}

		public virtual int getServerPort()
		{
			return mServerPort;
		}

		/// <summary>
		/// Null until set; FtpServer.start fills it in from its bound socket.
		/// </summary>
		public virtual string getSelfAddress()
		{
			return mSelfAddress;
		}

		public virtual void setSelfAddress(string address)
		{
			mSelfAddress = address;
		}

		public virtual Logger getLogger()
		{
			return mLogger;
		}

		public virtual FtpStatus getStatus()
		{
			return mStatus;
		}

		/// <summary>
		/// Each connection gets its own view of the shared folder, starting at its top.
		/// </summary>
		public virtual VirtualDirectory createVirtualDirectory()
		{
			return new VirtualDirectory(mRootDirectory);
		}

		/// <summary>
		/// The server's log, written to the program's log: warnings always, the rest only at the
		/// verbose levels.
		/// </summary>
		public class Logger : java.lang.ObjectJava
		{
			public virtual void info(object msg)
			{
				Log.logInfo("FTP: " + msg, 2);
			}

			public virtual void debug(object msg)
			{
				Log.logInfo("FTP: " + msg, 4);
			}

			public virtual void warn(object msg)
			{
				if (msg is Exception)
				{
					Log.logErrorNoUi("FTP", (Exception) msg);
				}
				else
				{
					Log.logErrorNoUi("FTP: " + msg);
				}
			}
		}
	}
}
