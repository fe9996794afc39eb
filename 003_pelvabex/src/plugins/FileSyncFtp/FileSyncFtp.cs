using System;
using onyx.ftp;
using onyx.ftp.server;
using pelvabex.apps.common;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.lang;
using javax.microedition.lcdui;

namespace pelvabex.plugins.FileSyncFtp
{
	/// <summary>
	/// Data exchange with a PC over the network: an entry of the start menu starts the FTP server
	/// on FTP_PORT, sharing the folder that holds the program's data folders (tracks, maps,
	/// overlays...), and shows the address to enter on the PC. Back stops the server.
	/// </summary>
	public class FileSyncFtp : java.lang.ObjectJava, IMenuCallback, CommandListener
	{
		public const int FTP_PORT = 2121;

		public static IApplication mApp;
		public static FileSyncFtp mInst;

		public FtpServer mServer;
		public Form mForm;
		public StringItem mText;
		public Displayable mPreviousDisplayable;

		public static string getPluginName()
		{
			return "FileSyncFtp";
		}

		public static void init(IApplication app)
		{
			mApp = app;
			mInst = new FileSyncFtp();
			StartMenu.getAdditionalStartMenuItems().addMenuItem(StringTable.mHelpFTPConnect, null, StringTable.mHelpFTPConnectDetailApple, mInst, null);
		}

		/// <summary>
		/// The folder above the tracks folder, e.g. "file:///root1/data" for
		/// "file:///root1/data/tracks/".
		/// </summary>
		public static string getRootDirectory()
		{
			return FileIo.getDirectoryFromPath(FileIo.getDirectoryFromPath(mApp.getDirectory(Application.DIR_TRACKS)));
		}

		public virtual void onMenuItemSelected(object context)
		{
			mPreviousDisplayable = GuiMaster.getDefaultDisplay().getCurrent();
			mForm = new Form(StringTable.mHelpFTPConnect);
			mText = new StringItem(null, StringTable.mHelpFTPStartServer);
			mForm.append(mText);
			mForm.addCommand(GuiMaster.BACK_CMD);
			mForm.setCommandListener(this);
			GuiMaster.getDefaultDisplay().setCurrent(mForm);
			startServer();
		}

		public virtual void startServer()
		{
			stopServer();
			mServer = new Server(this);
			mServer.startAsync(new FtpConfig(FTP_PORT, getRootDirectory()));
		}

		public virtual void stopServer()
		{
			if (mServer != null)
			{
				mServer.stop();
				mServer = null;
			}
		}

		public virtual void commandAction(Command c, Displayable d)
		{
			if (c == GuiMaster.BACK_CMD)
			{
				stopServer();
				GuiMaster.getDefaultDisplay().setCurrent(mPreviousDisplayable);
			}
		}

		/// <summary>
		/// Shows the text on the form, from the UI thread.
		/// </summary>
		public virtual void showState(string text)
		{
			GuiMaster.callSerially(new ShowStateRunnable(this, text));
		}

		public class ShowStateRunnable : java.lang.Runnable
		{
			private FileSyncFtp mPlugin;
			private string mStateText;

			public ShowStateRunnable(FileSyncFtp plugin, string text)
			{
				mPlugin = plugin;
				mStateText = text;
			}

			public virtual void run()
			{
				mPlugin.mText.setText(mStateText);
			}
		}

		/// <summary>
		/// The FTP server that reports to the form when it listens and when it fails.
		/// </summary>
		public class Server : FtpServer
		{
			private FileSyncFtp mPlugin;

			public Server(FileSyncFtp plugin)
			{
				mPlugin = plugin;
			}

			public override void onServerSocketCreated()
			{
				mPlugin.showState(StringTable.mHelpFTPConnectDetail + "\nftp://" + getLocalAddress() + ":" + getLocalPort() + "\n" + StringTable.mHelpFTPConnectHint);
			}

			public override void start(FtpConfig config)
			{
				try
				{
					base.start(config);
				}
				catch (Exception)
				{
					mPlugin.showState(StringTable.mHelpFTPNoNetwork + "\n" + StringTable.mHelpFTPNoNetworkDetail);
					throw;
				}
			}

			public override void onListenerError(Exception e)
			{
				mPlugin.showState(StringTable.mHelpFTPNoNetwork + "\n" + StringTable.mHelpFTPNoNetworkDetail);
			}
		}
	}
}
