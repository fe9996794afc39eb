using System;
using java.io;
using javax.microedition.io;
using javax.microedition.io.file;
using onyx.ftp.server;

namespace onyx.ftp
{
	/// <summary>
	/// One client of the FTP server: answers the commands of its control connection (RFC 959) on
	/// the shared folder of the configuration. Any user name and password log in; until then only
	/// USER, PASS, SYST, NOOP and QUIT are served. Transfers use the data connection set by the
	/// last PASV or PORT command and are sent as they are (TYPE A and I alike).
	/// </summary>
	public class FtpConnection : BaseFtpConnection
	{
		/// <summary>
		/// Told about the connection's file transfers; the FTP server is the listener.
		/// </summary>
		public interface IListener
		{
			/// <summary>
			/// Called with the physical name (file:/// URL) of a file before it is sent to the
			/// client.
			/// </summary>
			void onBeforeRetr(string filename);
		}

		public IListener mListener;
		public string mUser;
		public bool mLoggedIn;

		public FtpConnection(FtpConfig ftpConfig, SocketConnection soc) : base(ftpConfig, soc)
		{
			mListener = null;
			mUser = null;
			mLoggedIn = false;
		}

		public virtual void setConnectionListener(IListener listener)
		{
			mListener = listener;
		}

		public override void executeCommandByName(string command_name, FtpRequest request, FtpWriter writer)
		{
			if (!mLoggedIn && !command_name.Equals("USER") && !command_name.Equals("PASS") && !command_name.Equals("QUIT")
				&& !command_name.Equals("SYST") && !command_name.Equals("NOOP"))
			{
				reply(writer, 530, request, null);
				return;
			}
			switch (command_name)
			{
				case "USER": doUSER(request, writer); break;
				case "PASS": doPASS(request, writer); break;
				case "SYST": reply(writer, 215, request, null); break;
				case "NOOP": reply(writer, 200, request, null); break;
				case "TYPE": doTYPE(request, writer); break;
				case "PWD": reply(writer, 257, request, new string[] { mVirtualDirectory.getCurrentDirectory() }); break;
				case "CWD": doCWD(request, writer, request.getArgument()); break;
				case "CDUP": doCWD(request, writer, ".."); break;
				case "PASV": doPASV(request, writer); break;
				case "PORT": doPORT(request, writer); break;
				case "LIST": doLIST(request, writer, false); break;
				case "NLST": doLIST(request, writer, true); break;
				case "RETR": doRETR(request, writer); break;
				case "STOR": doSTOR(request, writer); break;
				case "DELE": doDELE(request, writer); break;
				case "MKD": doMKD(request, writer); break;
				case "QUIT":
					reply(writer, 221, request, null);
					stop();
					break;
				default: reply(writer, 502, request, null); break;
			}
		}

		public virtual void reply(FtpWriter writer, int status, FtpRequest request, string[] args)
		{
			writer.write(mFtpStatus.getResponse(status, request, args));
		}

		public virtual void doUSER(FtpRequest request, FtpWriter writer)
		{
			mLoggedIn = false;
			if (!request.hasArgument())
			{
				reply(writer, 501, request, null);
				return;
			}
			mUser = request.getArgument();
			reply(writer, 331, request, null);
		}

		public virtual void doPASS(FtpRequest request, FtpWriter writer)
		{
			if (mUser == null)
			{
				reply(writer, 503, request, null);
				return;
			}
			mLoggedIn = true;
			mConfig.getLogger().info("Logged in: " + mUser);
			reply(writer, 230, request, null);
		}

		public virtual void doTYPE(FtpRequest request, FtpWriter writer)
		{
			string type = request.hasArgument() ? request.getArgument().ToUpper() : "";
			if (type.StartsWith("A") || type.StartsWith("I"))
			{
				reply(writer, 200, request, null);
			}
			else
			{
				reply(writer, 504, request, null);
			}
		}

		public virtual void doCWD(FtpRequest request, FtpWriter writer, string dir)
		{
			if (dir == null)
			{
				reply(writer, 501, request, null);
			}
			else if (mVirtualDirectory.changeDirectory(dir))
			{
				reply(writer, 200, request, new string[] { mVirtualDirectory.getCurrentDirectory() });
			}
			else
			{
				reply(writer, 431, request, null);
			}
		}

		/// <summary>
		/// The reply names the address that FtpServer took from its bound socket and the port of
		/// the new passive socket, as "h1,h2,h3,h4,p1,p2".
		/// </summary>
		public virtual void doPASV(FtpRequest request, FtpWriter writer)
		{
			if (!mDataConnection.setPasvCommand())
			{
				reply(writer, 425, request, null);
				return;
			}
			int port = mDataConnection.getPort();
			string addr = mConfig.getSelfAddress().Replace('.', ',') + "," + (port >> 8) + "," + (port & 0xff);
			reply(writer, 227, request, new string[] { addr });
		}

		public virtual void doPORT(FtpRequest request, FtpWriter writer)
		{
			string[] parts = request.hasArgument() ? request.getArgument().Split(',') : new string[0];
			if (parts.Length != 6)
			{
				reply(writer, 501, request, null);
				return;
			}
			try
			{
				string addr = parts[0].Trim() + "." + parts[1].Trim() + "." + parts[2].Trim() + "." + parts[3].Trim();
				int port = (java.lang.IntegerJava.parseInt(parts[4].Trim()) << 8) + java.lang.IntegerJava.parseInt(parts[5].Trim());
				mDataConnection.setPortCommand(addr, port);
				reply(writer, 200, request, null);
			}
			catch (java.lang.NumberFormatException)
			{
				reply(writer, 501, request, null);
			}
		}

		/// <summary>
		/// Opens the data connection after the 150 reply; null (after a 425 reply) when it cannot
		/// be had.
		/// </summary>
		public virtual SocketConnection openDataSocket(FtpRequest request, FtpWriter writer)
		{
			reply(writer, 150, request, null);
			SocketConnection data = mDataConnection.getDataSocket();
			if (data == null)
			{
				reply(writer, 425, request, null);
			}
			return data;
		}

		public virtual void doLIST(FtpRequest request, FtpWriter writer, bool namesOnly)
		{
			SocketConnection data = openDataSocket(request, writer);
			if (data == null)
			{
				return;
			}
			Writer listing = null;
			bool found = false;
			try
			{
				listing = new OutputStreamWriter(data.openOutputStream());
				found = namesOnly ? mVirtualDirectory.printNList(request.getArgument(), listing) : mVirtualDirectory.printList(request.getArgument(), listing);
				listing.flush();
			}
			finally
			{
				IoUtils.close(listing);
				mDataConnection.closeDataSocket();
			}
			reply(writer, found ? 226 : 450, request, null);
		}

		public virtual void doRETR(FtpRequest request, FtpWriter writer)
		{
			withFile(request, writer, Connector.READ, false, delegate(FileConnection file, string physicalName)
			{
				if (!file.exists() || file.isDirectory())
				{
					reply(writer, 550, request, null);
					return;
				}
				if (mListener != null)
				{
					mListener.onBeforeRetr(physicalName);
				}
				transfer(request, writer, file.openInputStream(), null);
			});
		}

		/// <summary>
		/// A file of that name is replaced.
		/// </summary>
		public virtual void doSTOR(FtpRequest request, FtpWriter writer)
		{
			withFile(request, writer, Connector.READ_WRITE, false, delegate(FileConnection file, string physicalName)
			{
				if (file.exists())
				{
					if (file.isDirectory())
					{
						reply(writer, 550, request, null);
						return;
					}
					file.delete();
				}
				file.create();
				transfer(request, writer, null, file.openOutputStream());
			});
		}

		/// <summary>
		/// What a file command does with the opened file of its argument.
		/// </summary>
		public delegate void FileCommand(FileConnection file, string physicalName);

		/// <summary>
		/// Resolves the command's argument (a folder when dir), checks the permission (create for a
		/// folder, else read or write by mode), opens it and hands it to command, closing it after;
		/// replies 550 when the name or the permission is missing.
		/// </summary>
		public virtual void withFile(FtpRequest request, FtpWriter writer, int mode, bool dir, FileCommand command)
		{
			string physicalName = request.hasArgument() ? mVirtualDirectory.getPhysicalName(request.getArgument()) : null;
			if (physicalName == null || !(dir ? mVirtualDirectory.hasCreatePermission(physicalName, true)
				: mode == Connector.READ ? mVirtualDirectory.hasReadPermission(physicalName, true) : mVirtualDirectory.hasWritePermission(physicalName, true)))
			{
				reply(writer, 550, request, null);
				return;
			}
			if (dir && !physicalName.EndsWith("/"))
			{
				physicalName = physicalName + "/";
			}
			FileConnection file = (FileConnection) Connector.open(physicalName, mode);
			try
			{
				command(file, physicalName);
			}
			finally
			{
				file.close();
			}
		}

		/// <summary>
		/// Copies the file to the data connection (fileIn) or the data connection to the file
		/// (fileOut); the connector closes both streams.
		/// </summary>
		public virtual void transfer(FtpRequest request, FtpWriter writer, InputStream fileIn, OutputStream fileOut)
		{
			SocketConnection data = openDataSocket(request, writer);
			if (data == null)
			{
				IoUtils.close(fileIn);
				IoUtils.close(fileOut);
				return;
			}
			try
			{
				StreamConnector connector = fileIn != null
					? new StreamConnector(fileIn, data.openOutputStream())
					: new StreamConnector(data.openInputStream(), fileOut);
				connector.setObserver(this);
				connector.connect();
				reply(writer, connector.hasException() ? 426 : 226, request, null);
			}
			finally
			{
				mDataConnection.closeDataSocket();
			}
		}

		public virtual void doDELE(FtpRequest request, FtpWriter writer)
		{
			withFile(request, writer, Connector.READ_WRITE, false, delegate(FileConnection file, string physicalName)
			{
				if (!file.exists() || file.isDirectory())
				{
					reply(writer, 550, request, null);
					return;
				}
				file.delete();
				reply(writer, 250, request, null);
			});
		}

		public virtual void doMKD(FtpRequest request, FtpWriter writer)
		{
			withFile(request, writer, Connector.READ_WRITE, true, delegate(FileConnection dir, string physicalName)
			{
				string name = mVirtualDirectory.getVirtualName(physicalName);
				if (dir.exists())
				{
					reply(writer, 521, request, new string[] { name });
					return;
				}
				dir.mkdir();
				reply(writer, 257, request, new string[] { name });
			});
		}
	}
}
