/*
 * Application-wide logging through static state. Messages go to a print stream that starts as the
 * console, is switched to a file by setLogFile, and is opened lazily on the first println after
 * that. Before a file name is set, printlnCached buffers lines in memory and setLogFile flushes
 * them. Errors are written and, when interactive with a display present, also shown in alert
 * boxes, some of which exit the app. A separate NMEA stream has its own file, and getLogContent
 * with sendLogContentViaMail gathers licence messages, build info and the log tail into a mail.
 */
using System;
using pelvabex.gui;
using pelvabex.io;
using pelvabex.license;

namespace pelvabex.util
{
	/// <summary>
	/// The Log class provides methods which can be used anywhere to log errors and new
	/// infos. Every info log provides a verbose level. The set verbose level will drop all
	/// new infos which have a verbose level greater than the defined verbose level.
	/// 
	/// Increasing the verbose level increases the amount of displayed information.
	/// </summary>
	public class Log : java.lang.ObjectJava
	{
		/* Some verbose levels are defined here: Its probably not a good idea to use values in between.
		*/
		
		public const int VL_BASE = 10;
		public const int VL_DETAILED = 30;
		public const int VL_VERY_DETAILED = 70;
		public const int DEBUG_EXTRA_INFO_LEVEL = VL_VERY_DETAILED;
		public const int WARNING_LEVEL = VL_BASE;
		
		//When the file is larger than this value, it is renamed and a new file
		//is happily created :)
		/// <summary> 500kb</summary>
		public const int BACKUP_FILE_SIZE = 512000;
		
		/// <summary>
		/// Lines gathered by printlnCached while no file name is set. setLogFile writes them out
		/// and drops the buffer.
		/// </summary>
		public static java.lang.StringBuffer cache;
		
		/// <param name="f">true to log messages in a dialog box
		/// </param>
		public virtual void  setInteractive(bool f)
		{
			mInteractive = f;
		}
		
        /// <summary>
        /// Sets the log output to the given stream.
        /// </summary>
		public static void  setLogStream(java.io.OutputStream out2)
		{
            // Wraps the raw stream; every later println writes there until close or setLogFile
            // clears it.
            mLogStream = new java.io.PrintStream(out2);
		}
		
		/// <param name="file_name">null will disable log to file</param>		
		public static void  setLogFile(System.String file_name)
		{

			mLogFileName = file_name;
			// Dropping the current stream makes the next println open the named file through
			// requestOpenLogFileInternal. With a null name nothing reopens and output is
			// discarded.
			mLogStream = null;
			if (cache != null)
			{
				// Early buffered lines reach the new target as one block.
				println(cache.ToString());
				cache = null;
			}
			
		}
		public static System.String getBackupFile(System.String file_name)
		{
			// Replaces everything from the first dot with .bak: log.txt gives log.bak and a.b.txt
			// gives a.bak. A name without a dot, or one starting with a dot, just gets .bak
			// appended.
			int pos = (System.StringEx.indexOf(file_name, '.'));
			if (pos <= 0)
			{
				return file_name + ".bak";
			}else{
				return System.StringEx.substring(file_name, 0, pos) + ".bak";
			}
		}

		public static javax.microedition.io.file.FileConnection getConnection(System.String file_name)
		{
            javax.microedition.io.file.FileConnection fc;
			// Mode 3 is Connector.READ_WRITE. A missing file is created and an existing one is
			// kept for appending.
			fc = (javax.microedition.io.file.FileConnection) javax.microedition.io.Connector.open(file_name, 3);
			if (!fc.exists())
			{
				fc.create();
			}else
			{
				//if file > BACKUP_FILE_SIZE bytes --> backup old file + new file
				if (fc.fileSize() > BACKUP_FILE_SIZE)
				{
                    javax.microedition.io.file.FileConnection fcOld;
					fcOld = (javax.microedition.io.file.FileConnection) javax.microedition.io.Connector.open(getBackupFile(file_name), 3);
					try{
						if (fcOld.exists())
						{
							fcOld.delete();
							fcOld.close();
						}
						fc.rename(getBackupFile(fc.getName()));
						fc.close();
						
						fc = (javax.microedition.io.file.FileConnection) javax.microedition.io.Connector.open(file_name, 3);
						if(!fc.exists()){
							fc.create();
						}
					}catch(System.Exception){
					
					}
				}
			}
			return fc;
		}
		
		public static void  requestOpenLogFileInternal()
		{
			// The unlocked checks let the common case skip the lock. They are repeated inside
			// because another thread may have opened the stream in the meantime.
			if (mLogStream != null)
			{
				return ;
			}
			if (mLogFileName == null)
			{
				return ;
			}
			
			//override this stream
			System.String name;
			java.io.OutputStream fs;
			lock (mMutex)
			{
				if (mLogStream != null)
				{
					return ;
				}
				name = mLogFileName;
				try
				{
					mFc = getConnection(name);
					
					// Opening at the current size appends to the existing file instead of
					// overwriting it.
					fs = mFc.openOutputStream(mFc.fileSize());
					setLogStream(fs);
				}
				catch (System.Exception ex)
				{
					// Failure to open the log is treated as fatal and reported with an exiting
					// alert.
					AlertBox.showInfoExit("ERROR", "setLogFile failed: " + ex + "(" + name + ")");
				}
			}
		}
		/// <summary> set the logfile for NMEA NavLog</summary>
		public static void  setNmeaLogFile(System.String file_name)
		{
			try
			{
				// Any previous NMEA stream and connection are closed first, ignoring errors, so
				// passing null simply turns NMEA logging off.
				if (mNmeaLogStream != null)
				{
					try
					{
						mNmeaLogStream.close();
					}
					catch (System.Exception)
					{
					}
					mNmeaLogStream = null;
				}
				if (mNmeaFc != null)
				{
					try
					{
						mNmeaFc.close();
					}
					catch (System.Exception)
					{
					}
					mNmeaFc = null;
				}
				
				if (file_name != null)
				{
					mNmeaFc = getConnection(file_name);
					mNmeaLogStream = new java.io.PrintStream(mNmeaFc.openOutputStream(mNmeaFc.fileSize()));
				}
			}
			catch (System.Exception e)
			{
				AlertBox.showInfoExit("ERROR", "setNmeaLogFile failed: " + e + "(" + file_name + ")");
			}
		}
		public static void  printlnCached(System.String str)
		{
			//until the log file is set
			if (mLogFileName == null)
			{
				// The buffer is created on the first early line.
				if (cache == null)
				{
					cache = new java.lang.StringBuffer();
				}
				cache.append(str).append("\n");

				return ;
			}
			println(str);
		}
		public static void println(System.String str)
		{
			// A null stream means a file was requested but not yet opened, or was closed, so
			// opening is tried here.
			if (mLogStream == null)
			{
				requestOpenLogFileInternal();
			}
			if (mLogStream != null)
			{
				mLogStream.println(str);
				mLogStream.flush();
			}
			//check if still ok and re-open file on error
			if (mLogStream != null && mLogStream.checkError())
			{
				close();
				requestOpenLogFileInternal();
			}
		}	
		public static System.String getLogContent()
		{
			System.String _newLineChar = "\n";
			
			java.lang.StringBuffer sb = new java.lang.StringBuffer();
			sb.append("------------- Lizenz Nachrichten -------------");
			sb.append(_newLineChar);
			sb.append(LicenseMessages.getAllMessages());
			sb.append(_newLineChar);
			sb.append("------------- Fehler Informationen -------------");
			sb.append(_newLineChar);
			sb.append(BuildInfo.getInfo());
			try
			{
				sb.append(pelvabex.apps.navBrowser.NavBrowserInfoPublisher.getNavbrInfoString(_newLineChar));
			}
			catch (System.Exception e)
			{
				sb.append("getNavbrInfoString(..) failed! " + e);
			}
			try
			{
				// The log is closed so its content is on disk before the last 200 lines are read.
				// The next println reopens it.
				close();
				java.util.Vector lines = FileIo.file2LinesFromEnd(mLogFileName, 200);
				for (int cnt = lines.size(), i = 0; i < cnt; i++)
				{
					sb.append(lines.elementAt(i));
					sb.append(_newLineChar);
				}
			}
			catch (System.Exception e)
			{
				sb.append(e.ToString());
			}

			return sb.ToString();
		}

		
		/// <summary> open a mail window to send the log data</summary>
		public static void  sendLogContentViaMail()
		{
			// One-element array shared with the task: init stores the collected text there and
			// show reads it back.
			System.String[] logContent = new System.String[1];
			
			Executor.exec(new Log.UITask__1(logContent));
		}
		public static void  logErrorNoUi(System.String description)
		{
			println("ERROR(1.5.0) " + DateHelper.date2string(new java.util.Date()) + " " + description);
		}
		
		public static void  logErrorNoUi(System.String description, System.Exception err)
		{
			// With an error, its text and message are appended in parentheses on a new line;
			// without one, nothing is added.
			System.String backTrace = (err != null) ? ("\n(" + err + ": " + System.ExceptionEx.getMessage(err) + ") " + getCallStack(err)):"";
			println("ERROR(1.5.0) " + DateHelper.date2string(new java.util.Date()) + " " + description + backTrace);
		}
		
		public static void  logErrorNoUi(System.String description, System.String[] params2)
		{
			logErrorNoUi(StringHelper.replaceVariables(description, params2));
		}
		public static System.String getCallStack(System.Exception throwable)
		{
			if (throwable == null)
				return "throwable==null";

			return "";
		}
		/// <summary> log with dialog box result, if enabled</summary>
		public static void  logError(System.String description)
		{
			logErrorNoUi(description);
			
			if (mInteractive && GuiMaster.getDefaultDisplay() != null)
			{
				// When the description contains "(class" after its first character, the part from
				// the character before it up to the next ")" is cut from the dialog text only; the
				// log line keeps the full text.
				int pos = (System.StringEx.indexOf(description, "(class"));
				if (pos > 0)
				{
					int pos2 = (System.StringEx.indexOf(description, ")", pos));
					if (pos2 >= 0)
					{
						System.String s1 = System.StringEx.substring(description, 0, pos - 1);
						System.String s2 = System.StringEx.substring(description, pos2);
						description = s1 + s2;
					}
				}
				AlertBox.showInfo2("Hinweis", description);
			}
		}
		
		public static void  logError(System.String description, System.Exception err)
		{
			logError(description, err, true);
		}
		
		public static void  logError(System.String description, System.Exception err, bool exit)
		{
			logErrorNoUi(description, err);

            if (mInteractive && GuiMaster.getDefaultDisplay() != null)
            {
                System.String more = "";
                if (err != null)
                {
                    System.String m = System.ExceptionEx.getMessage(err);
                    

                    if (m != null && System.StringEx.Length(System.StringEx.trim(m)) > 0)
					{
						more = "\n\n(" + m + ")";
					}
				}
				// exit chooses between an alert that ends the app and one that only informs.
				if (exit)
					AlertBox.showInfoExit("Fehler", description + more);
				else
					AlertBox.showInfo("Fehler", description + more);
			}
		}
		
		
		public static void  logError(System.String description, System.String[] params2)
		{
			logError(StringHelper.replaceVariables(description, params2));
		}
		public static void  logError(System.String description, System.String[] params2, System.Exception err)
		{
			logError(StringHelper.replaceVariables(description, params2), err);
		}
		
		/// <summary> log database exception without exit</summary>
		public static void  logErrorDb(System.String description, System.Exception err)
		{
			logErrorNoUi(description, err);
			
			if (mInteractive && GuiMaster.getDefaultDisplay() != null)
			{
				AlertBox.showInfo(description, System.ExceptionEx.getMessage(err));
			}
		}
		public static void  logInfo(System.String description, int verbose_level)
		{
			// Messages above mVerboseLevel are dropped. With the default 31, VL_BASE and
			// VL_DETAILED are logged and VL_VERY_DETAILED is not.
			if (mVerboseLevel < verbose_level)
			{
				return ;
			}
			
			println("INFO(1.5.0, " + verbose_level + ") " + DateHelper.date2string(new java.util.Date()) + " " + description);
		}
		
		/// <summary>only if nmea-NavLog</summary>
		public static void  logInfoIfNmea(System.String description)
		{
			// Written to the main log, but only while an NMEA log is active.
			if (mNmeaLogStream != null)
			{
				println("INFO(1.5.0) " + DateHelper.date2string(new java.util.Date()) + " " + description);
			}
		}
		
		public static void  logNmeaInfo(System.String info)
		{
			if (mNmeaLogStream != null)
			{
				mNmeaLogStream.println(info);
				mNmeaLogStream.flush();
			}
		}
		public static bool isNmeaLog()
		{
			return (mNmeaLogStream != null);
		}
		/// <summary> Closes the log file</summary>
		public static void  close()
		{
			// The console stream is skipped here. Only file streams are closed and set to null, so
			// the next println reopens the file.
			if (mLogStream != null && mLogStream != System.SystemJava.out2)
			{
				mLogStream.close();
				mLogStream = null;
			}
			if (mFc != null)
			{
				try
				{
					mFc.close();
				}
				catch (System.Exception)
				{
				}
			}
			setNmeaLogFile(null);
		}
		
		public Log()
		{
		}
		
		
		public static System.String mLogFileName = null;
        /// <summary>
        /// Starts as console output, so logging works before setLogFile. requestOpenLogFileInternal
        /// does nothing while any stream is set.
        /// </summary>
        public static java.io.PrintStream mLogStream = System.SystemJava.out2;
        public static bool mInteractive = true;
		public static int mVerboseLevel = 31;
        public static javax.microedition.io.file.FileConnection mFc = null;
        public static javax.microedition.io.file.FileConnection mNmeaFc = null;
        public static java.io.PrintStream mNmeaLogStream = null;
        /// <summary>
        /// Lock object guarding the lazy file open.
        /// </summary>
        public static System.Object mMutex = new System.Object();
		
		public class UITask__1:UITask
		{
			private void  InitBlock(System.String[] logContent)
			{
				this.logContent = logContent;
			}
			public UITask__1(System.String[] logContent)
			{
				InitBlock(logContent);
			}
			public UITask__1(bool p0, System.String[] logContent) : base(p0)
			{
				InitBlock(logContent);
			}
			public override void  init()
			{
				logContent[0] = Log.getLogContent();
			}
			public override void  show()
			{
				// mErr comes from the base task. Without an error, the mail service composes a
				// message with the log content; otherwise the failure is logged.
				if (mErr == null)
				{
					System.String f = null;
					try
					{
						// If nmea.txt exists in the application directory it is attached. Any
						// error while looking it up just means no attachment.
						System.String applicationDirectory = pelvabex.apps.common.Application.getInstance().getDirectory("app");
						System.String applicationFile = FileIo.combinePath(applicationDirectory, "nmea.txt");
						if(FileIo.exists(applicationFile)){
							f = applicationFile;
						}
					}
					catch (System.Exception)
					{
					}
					
                    System.String[] fList = null;
                    if (f != null)
					{
						fList = new System.String[]{f};
					}
					onyx.services.IMailService r = onyx.services.ServiceManager.me().getMailService();
					if (r != null)
					{
						r.sendEmailUi(null, null, new System.String[]{"support@vendor.example"}, pelvabex.apps.common.PhoneInfo.getPhone().getVendorString() + " - ape@map Fehlerinformation", logContent[0], fList);
					}
				}
				else
				{
					logError("Fehler beim versenden!", mErr);
				}
			}
			private System.String[] logContent;
			
		}
	}
}
