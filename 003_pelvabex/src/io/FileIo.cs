/*
 * Wraps file access through the Java ME connection framework. A subclass fills in the
 * three-argument process callback, and the no-argument process opens a connection, prepares an
 * input or output stream according to mMode, calls the callback, then closes streams and
 * connection in that order. Names starting with "res:" are read as bundled resources and names
 * containing ".pk" are read through FileDB, both without a connection unless writing; other names
 * go through Connector. Static helpers use the same connections for existence checks, recursive
 * delete and copy, directory creation, path strings and whole-file reads and writes, mostly by
 * running a small nested FileIo subclass synchronously. Two static hashtables hold lowercased
 * names known to exist, and the static mCount and mBuffer are shared by the batch delete and copy
 * routines.
 */
using System;
using java.io;
using java.lang;
using javax.microedition.io;
using javax.microedition.io.file;

using onyx.microedition.io;

using pelvabex.gui;
using pelvabex.lang;
using pelvabex.util;

namespace pelvabex.io
{
	/// <summary>
	/// Subclasses supply the callback, and callers construct an instance and either call process()
	/// directly or hand it to a thread through run(). One instance handles one file name and one
	/// mode, and mConnection still points at the last opened connection after process returns.
	/// </summary>
	public abstract class FileIo:ObjectJava, CallbackRunnable, Runnable
	{
		/// <summary>
		/// The low byte of each mode is the access value passed to Connector.open. MODE_READ gives
		/// 1 (READ), and 0x203 &amp; 0xFF gives 3 (READ_WRITE). The higher bits only tell the write
		/// variants apart in the switch of process().
		/// </summary>
		public const int MODE_READ = 1;
		public const int MODE_WRITE = 3;
		public const int MODE_APPEND = 0x203;
		public const int MODE_WRITE_IF_NOT_EXISTS = 0x103;
		public const int MODE_READ_DELETE = 0x403;

		public String mFilename;
		public int mMode;
		/// <summary>
		/// Passed unchanged as the third argument of the callback.
		/// </summary>
		public Object mContext;

		/// <summary>
		/// This is a bit set. Only FLAG_NO_ERROR_IF_NOT_EXISTS is checked, in processRead, where it
		/// turns a missing connection-backed file into a null input stream for the callback.
		/// </summary>
		public int mOperationFlags;
		public const int FLAG_NO_ERROR_IF_NOT_EXISTS = 1;

		/// <summary>
		/// Two generations of lowercased names, each mapped to true or false. setExists fills them;
		/// deleteCache, removeExists, rename and the batch delete empty them; exists does not read
		/// them.
		/// </summary>
		public static java.util.Hashtable mFileNameCache1 = new java.util.Hashtable(301);
		public static java.util.Hashtable mFileNameCache2 = new java.util.Hashtable(301);

		/// <summary>
		/// Counts the entries written since the last rotation in setExists.
		/// </summary>
		public static int mCacheCount = 0;
		/// <summary>
		/// Running count of files deleted or copied. It is reset at the start of each batch delete
		/// or copy and limits progress text to every tenth file.
		/// </summary>
		public static int mCount;
		/// <summary>
		/// A 4096-byte copy buffer that exists only while copyDirectory(String, ...) runs; the
		/// recursive overload reads through it.
		/// </summary>
		public static byte[] mBuffer;

		/// <summary>
		/// Called once per process() run. istream is set for MODE_READ and MODE_READ_DELETE, and it
		/// is null when the file is missing and FLAG_NO_ERROR_IF_NOT_EXISTS is set. ostream is set
		/// for the three write modes when the name opened as a FileConnection. The unused stream is
		/// null. process() closes both streams afterwards, so implementations should not keep them.
		/// </summary>
		public abstract void process(InputStream istream, OutputStream ostream, Object context);

		public FileIo(String file_name) : this(file_name, MODE_READ)
		{
		}

		public FileIo(String file_name, int mode) : this(file_name, mode, null)
		{
		}

		/// <summary>
		/// The flags are stored after the chained constructor has run, and the context stays null.
		/// </summary>
		public FileIo(String file_name, int mode, int flags) : this(file_name, mode, null)
		{
			mOperationFlags = flags;
		}

		public FileIo(String file_name, int mode, Object context)
		{
			mFilename = file_name;
			mMode = mode;
			mContext = context;
		}

		/// <summary>
		/// Entry point for running on a thread. Any exception from process(), which has already
		/// printed its stack trace, is logged here and not rethrown.
		/// </summary>
		public virtual void run()
		{
			try
			{
				process();
			}
			catch (System.Exception e)
			{
				Log.logErrorNoUi("FILE_IO Error " + e + " " + mFilename);
			}
		}

		public virtual void finish()
		{
		}

		/// <summary>
		/// Set by process() before the mode switch and left assigned after it closes. It stays null
		/// for resource and packed reads.
		/// </summary>
		public Connection mConnection;


		/// <summary>
		/// Returns null before any connection is opened, or when the connection is not a file
		/// connection, for example an HTTP one.
		/// </summary>
		public virtual FileConnection getFileConnection()
		{
			if (mConnection is FileConnection)
			{
				return (FileConnection) mConnection;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Returns 0 without a file connection. Callers that size buffers from this value therefore
		/// get an empty array for resource, packed or HTTP reads.
		/// </summary>
		public virtual long getFileSize()
		{
			FileConnection fc = getFileConnection();
			if (fc == null)
			{
				return (long) 0;
			}
			return (long) fc.fileSize();
		}

		public static bool supportsLastModifiedTime()
		{
			return true;
		}

		/// <summary>
		/// Acts only when mConnection implements IFileConnectionEx. Otherwise, or when there is no
		/// connection, it does nothing and raises no error.
		/// </summary>
		public virtual void setLastModified(long timeStamp)
		{
			if (mConnection != null)
			{
				Connection connectionTemp = mConnection;
				if (connectionTemp is IFileConnectionEx)
				{
					((IFileConnectionEx) connectionTemp).setLastModified(timeStamp);
				}
			}
		}

		/// <summary>
		/// Chooses the input source. With no connection, the name is either a packed entry read
		/// through FileDB or a bundled resource. With a connection, a missing file throws unless
		/// FLAG_NO_ERROR_IF_NOT_EXISTS is set, in which case null is returned.
		/// </summary>
		public virtual InputStream processRead(bool pck)
		{
			InputStream istream = null;
			if (mConnection == null)
			{
				if (pck)
				{
					istream = FileDB.getFile(mFilename, (FileInputStream) null, 10);
					// An empty packed entry is treated the same as a missing one.
					if (istream == null || ((FileInputStream) istream).isEmpty())
					{
						throw new IOException("File not found \"" + mFilename + "\"!");
					}
				}
				else
				{
					((PrintStream) System.SystemJava.out2).println("SSS1:" + mFilename);
					// The first five characters are dropped, so "res:/img/a.png" is passed to
					// getResourceAsStream as "img/a.png".
					istream = getClass().getResourceAsStream(System.StringEx.substring(mFilename, 5));
					((PrintStream) System.SystemJava.out2).println("SSS2 " + mFilename);
				}
				if (istream == null)
				{
					throw new IllegalArgumentException(StringHelper.replaceVariables(StringTable.mError_0021 + " (istream == null)", new String[] {mFilename}));
				}
			}
			else
			{
				if (!exists(mFilename, mConnection))
				{
					if ((mOperationFlags & FLAG_NO_ERROR_IF_NOT_EXISTS) != 0)
					{
						return null;
					}
					throw new IllegalArgumentException(StringHelper.replaceVariables(StringTable.mError_0021 + " (!exists)", new String[] {mFilename}));
				}
				if (mConnection is FileConnection)
				{
					istream = ((FileConnection) mConnection).openInputStream();
				}
				else
				{
					// Non-file connections, such as HTTP, are read through the generic
					// InputConnection interface.
					istream = (( InputConnection) mConnection).openInputStream();
				}
			}

			return istream;
		}

		/// <summary>
		/// Opens the file read-write and returns its connection and its stream together, and the
		/// caller owns the container and must close it. If opening fails, whatever was opened is
		/// closed before the exception is rethrown.
		/// </summary>
		public static InputStreamContainer getFile(String file)
		{
			InputStreamContainerImpl container = new InputStreamContainerImpl();

			try
			{
				FileConnection fc = (FileConnection) Connector.open(file, Connector.READ_WRITE);
				container.mConnection = fc;
				container.mInputStream = fc.openInputStream();
				return container;
			}
			catch (System.Exception e)
			{
				container.close();
				throw e;
			}
		}


		/// <summary>
		/// Runs one complete operation in this order: classify the name, open a connection if
		/// needed, prepare streams for the mode, invoke the callback, record the name in the exists
		/// cache, then close everything even on failure. Exceptions are printed and rethrown to the
		/// caller.
		/// </summary>
		public virtual void process()
		{

			InputStream istream = null;
			OutputStream ostream = null;

			FileConnection file_connection = null;

			try
			{
				bool res = System.StringEx.startsWith(mFilename, "res:");
				bool pck;

				if (!res)
				{
					// A name containing ".pk" anywhere is read through FileDB, and "res:" names
					// are never treated as packed.
					pck = System.StringEx.indexOf(mFilename, ".pk") != -1;
				}
				else
				{
					pck = false;
				}

				// Resource and packed names get no connection when reading, so mConnection stays
				// null and processRead takes its FileDB or resource branch. Writing always opens a
				// connection, and mMode & 0xFF maps every mode to READ or READ_WRITE.
				if (mMode == MODE_WRITE || (!res && !pck))
				{
					mConnection = Connector.open(mFilename, mMode & 0xFF);
				}

				file_connection = getFileConnection();

				switch (mMode)
				{
					case MODE_READ:
						istream = processRead(pck);
						break;

					case MODE_WRITE:

						// Existing content is replaced by deleting the file and creating it again.
						// A failed delete is only printed, and create is still attempted.
						if (file_connection != null)
						{
							if (exists(mFilename, file_connection))
							{
								try
								{
									file_connection.delete();
								}
								catch (System.Exception e)
								{
									((PrintStream) System.SystemJava.out2).println("Delete failed? " + e);
								}
							}
							file_connection.create();
							ostream = file_connection.openOutputStream();
						}
						break;

					case MODE_WRITE_IF_NOT_EXISTS:
						if (file_connection != null)
						{
							if (!exists(mFilename, file_connection))
							{
								file_connection.create();
								ostream = file_connection.openOutputStream();
							}
							else
							{
								// An existing file is left untouched. The method returns before
								// the callback, so no cache entry is written either.
								file_connection.close();
								return;
							}
						}
						break;

					case MODE_APPEND:

						if (file_connection != null)
						{
							if (!exists(mFilename, file_connection))
							{
								file_connection.create();
								ostream = file_connection.openOutputStream();
							}
							else
							{
								// Opening the output stream at the current file size makes writes
								// append after the last byte.
								ostream = file_connection.openOutputStream(file_connection.fileSize());
							}
						}
						break;

					// Reads like MODE_READ; the file is deleted in the finally block below.
					case MODE_READ_DELETE:
						istream = processRead(pck);
						break;
				}

				process(istream, ostream, mContext);
				// Reached only after the callback returns normally. The key is lowercased so that
				// removeExists finds it.
				setExists(System.StringEx.toLowerCase(mFilename), true);
			}
			catch (System.Exception e)
			{
				((PrintStream) System.SystemJava.out2).println("ERR "+mFilename);
				System.ExceptionEx.printStackTrace(e);
				throw e;
			}
			finally
			{
				try
				{
					// The nested try/finally closes the connection even when closing a stream
					// throws. Output is flushed before it is closed so buffered bytes reach the
					// file.
					try
					{
						if (istream != null)
						{
							istream.close();
						}

						if (ostream != null)
						{
							ostream.flush();
							ostream.close();
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}
				}
				finally
				{
					if (file_connection != null)
					{
						// Deletion runs in finally, so a MODE_READ_DELETE file is removed even
						// when the callback threw. A failed delete is only printed.
						if (mMode == MODE_READ_DELETE)
						{
							try
							{
								file_connection.delete();
							}
							catch (System.Exception e)
							{
								((PrintStream) System.SystemJava.out2).println("Delete failed? " + e);
							}
						}
						file_connection.close();
					}
				}
			}
		}

		public static bool exists(String filename)
		{
			return exists(filename, null);
		}

		/// <summary>
		/// Delegates directly to existsDirect without looking at the name caches.
		/// </summary>
		public static bool exists(String filename, Connection connection)
		{
			return existsDirect(filename, connection);
		}

		public static bool existsDirect(String filename)
		{
			return existsDirect(filename, null);
		}

		/// <summary>
		/// HTTP connections are assumed to exist. A FileConnection that is passed in is queried and
		/// left open; otherwise a temporary connection is opened, queried and closed. Any failure
		/// yields false, including a name that does not open as a FileConnection.
		/// </summary>
		public static bool existsDirect(String filename, Connection connection)
		{
			bool ret = false;

			if (connection is HttpConnection)
			{
				return true;
			}

			FileConnection fc = null;
			if (connection is FileConnection)
			{
				fc = (FileConnection) connection;
			}
			bool myconnection = fc == null;

			try
			{
				if (myconnection)
				{
					fc = (FileConnection) Connector.open(filename);
				}
				ret = fc.exists();
			}
			catch (System.Exception e)
			{
			}
			finally
			{
				if (fc != null)
				{
					if (myconnection)
					{
						try
						{
							fc.close();
						}
						catch (System.Exception e)
						{
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Lowercases the key so it matches entries stored by process() and createDirectory, then
		/// removes it from both generations.
		/// </summary>
		public static void removeExists(String filename)
		{
			String lc = System.StringEx.toLowerCase(filename);
			mFileNameCache1.remove(lc);
			mFileNameCache2.remove(lc);
		}

		/// <summary>
		/// Callers pass the key already lowercased. While mCacheCount is below 300 the entry goes
		/// to the first table, and below 600 to the second. At 600 the second table becomes the
		/// first, a fresh second table is created and the count restarts at 0, which drops the
		/// oldest entries. The rotating call itself is not counted.
		/// </summary>
		public static void setExists(String filename, bool exists)
		{
			if (mCacheCount < 300)
			{
				mCacheCount++;
				if (exists)
				{
					mFileNameCache1.put(filename, true);
				}
				else
				{
					mFileNameCache1.put(filename, false);
				}
			}
			else if (mCacheCount < 600)
			{
				mCacheCount++;
				if (exists)
				{
					mFileNameCache2.put(filename, true);
				}
				else
				{
					mFileNameCache2.put(filename, false);
				}
			}
			else
			{
				mCacheCount = 0;

				mFileNameCache1 = mFileNameCache2;
				mFileNameCache2 = new java.util.Hashtable(301);

				if (exists)
				{
					mFileNameCache1.put(filename, true);
				}
				else
				{
					mFileNameCache1.put(filename, false);
				}
			}
		}

		/// <summary>
		/// Ignores every failure. The existence check comes first because the delete path below
		/// raises WmException for a missing name.
		/// </summary>
		public static void deleteNoError(String filename)
		{
			try
			{
				if (exists(filename))
				{
					delete(filename);
				}
			}
			catch (System.Exception e)
			{
			}
		}

		/// <summary>
		/// Goes through the batch routine without progress UI, so both name caches are cleared as a
		/// side effect.
		/// </summary>
		public static void delete(String filename)
		{
			delete(filename, false);
		}

		public static void deleteCache()
		{
			mFileNameCache1.clear();
			mFileNameCache2.clear();
		}

		/// <summary>
		/// Appends the full path of each entry, hidden entries included, to result, joining path
		/// and entry name through StringHelper.ensureSlashAtTheEnd. A missing directory adds
		/// nothing, and the connection is closed even when listing fails.
		/// </summary>
		public static void dir2Vector(String path, VectorNS result)
		{
			FileConnection fc = (FileConnection) Connector.open(path);
			try
			{
				if (fc.exists())
				{
					java.util.Enumeration elements = fc.list("*", true);
					if (elements != null)
					{
						for (; elements.hasMoreElements();)
						{
							String fileName = StringHelper.ensureSlashAtTheEnd(path) + ((object) elements.nextElement());
							result.addElement(fileName);
						}
					}
				}
			}
			finally
			{
				fc.close();
			}
		}


		/// <summary>
		/// Sort helpers for listFilesSorted that compare the elements' ToString values; the
		/// descending one swaps the operands.
		/// </summary>
		public static IComparator OrderAscending = new AscendingComparator();

		public class AscendingComparator : IComparator
		{

			public virtual int compare(Object o1, Object o2)
			{
				String s1 = o1.ToString();
				String s2 = o2.ToString();
				return System.StringEx.compareTo(s1, s2);
			}
		}

		public static IComparator OrderDescending = new DescendingComparator();

		public class DescendingComparator : IComparator
		{

			public virtual int compare(Object o1, Object o2)
			{
				String s1 = o1.ToString();
				String s2 = o2.ToString();
				return System.StringEx.compareTo(s2, s1);
			}
		}

		/// <summary>
		/// Remembers the current screen, shows the progress alert, resets the shared counter and
		/// caches, then deletes each entry with an existence check. Null entries and names of
		/// length 0 or 1 are skipped. The screen is restored in finally, even when a delete throws
		/// or the array is empty.
		/// </summary>
		public static void delete(String[] filenames, bool useProgress)
		{
			javax.microedition.lcdui.Displayable current = useProgress
			                      	? GuiMaster.getDefaultDisplay()
			                      	.getCurrent()
			                      	: null;

			try
			{
				if (filenames == null || filenames.Length == 0)
				{
					return;
				}

				AlertBox.AlertInfo progressInfo = new AlertBox.AlertInfo();
				if (useProgress)
				{
					AlertBox.showProgress("Dateien", "Dateien löschen", progressInfo);
					Thread.sleep(500);
				}

				mCount = 0;
				mCacheCount = 0;

				mFileNameCache1.clear();
				mFileNameCache2.clear();

				for (int a = 0; a < filenames.Length; a++)
				{
					if (filenames[a] != null && System.StringEx.Length(filenames[a]) > 1)
					{
						delete(filenames[a], true, progressInfo);
					}
				}
			}
			catch (System.Exception ioe)
			{
				throw ioe;
			}
			finally
			{
				if (current != null)
				{
					GuiMaster.getDefaultDisplay()
						.setCurrent(current);
				}
			}
		}



		public static void delete(String filename, bool useProgress)
		{
			delete(new String[] {filename}, useProgress);
		}

		public static void createDirectoryRecursive(String dir)
		{
			if (dir == null || System.StringEx.indexOf(dir, ':') == -1)
			{
				return;
			}

			if (exists(StringHelper.ensureSlashAtTheEnd(dir)))
			{
				return;
			}

			String dir2 = getDirectoryFromPath(dir);
			createDirectoryRecursive(dir2);

			createDirectory(StringHelper.ensureSlashAtTheEnd(dir));
		}

		/// <summary>
		/// Delete a file or a directory together with its content.
		/// </summary>
		public static void delete(String filename, bool existsCheck,
			AlertBox.AlertInfo progressInfo)
		{
			FileConnection fc = (FileConnection) Connector.open(filename, Connector.READ_WRITE);
			try
			{
				// Only the top-level call checks that the file exists; recursive calls pass false.
				if (existsCheck)
				{
					if (!fc.exists())
					{
						throw new WmException(StringTable.mError_0049, filename);
					}
				}


				// Children are deleted first because a directory must be empty before it can be
				// deleted. Listed directory names end in a slash, so fc.getURL() + s forms a full
				// child URL.
				if (fc.isDirectory())
				{
					// delete all files inside directory first

					java.util.Enumeration fileEnumeration = fc.list("*", true);

					while (fileEnumeration.hasMoreElements())
					{
						String s = fileEnumeration.nextElement().ToString();
						String path = fc.getURL() + s;

						delete(path, false, progressInfo);
					}
				}

				// After a cancel, this entry and every later one return without being deleted, and
				// deletions already made stay.
				if (progressInfo.mIsCancel)
				{
					return;
				}

				fc.delete();
				mCount++;
				// mCount spans the whole batch, so the text updates on the 10th, 20th and later
				// deleted entries.
				if ((mCount % 10) == 0)
				{
					progressInfo.setInfo(" gelöscht:" + mCount);
				}
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Close connections
				if (fc != null)
				{
					fc.close();
				}
			}
		}

		/// <summary>
		/// Copy directory or file.
		/// </summary>
		public static void copyDirectory(String src, String dest, String excluded,
			bool useProgress)
		{
			// Returns silently when either argument is null or empty. Otherwise it creates each
			// prefix of dest, then copies src into dest recursively, throwing IOException on
			// failure.
			try
			{
				if (src == null || System.StringEx.Length(src) == 0 || dest == null ||
				    System.StringEx.Length(dest) == 0)
				{
					return;
				}

				AlertBox.AlertInfo progressInfo = new AlertBox.AlertInfo();

				if (useProgress)
				{
					AlertBox.showProgress("Dateien", "Dateien kopieren", progressInfo);
				}

				StringTokenizer tok = new StringTokenizer(dest, "/");
				String path = "";
				while (tok.hasMoreTokens())
				{
					path = path + tok.nextToken() + "/";

					if (!System.StringEx.endsWith(path, ":/"))
					{
						FileConnection fc = (FileConnection) Connector.open(path,
							Connector.READ_WRITE);
						if (!fc.exists())
						{
							fc.mkdir();
						}
						fc.close();
					}
					else
					{
						path += "//";
					}
				}

				mCount = 0;
				mBuffer = new byte[4096];
				// Both connections opened here are closed by the recursive copy, in either its
				// file or its directory branch.
				copyDirectory((FileConnection) Connector.open(src, Connector.READ),
					(FileConnection) Connector.open(dest, Connector.READ_WRITE),
					excluded, progressInfo);
			}
			catch (java.io.IOException ioe)
			{
				throw ioe;
			}
			finally
			{
				mBuffer = null;
			}
		}

		/// <summary>
		/// Copy directory or file.
		/// </summary>
		public static void copyDirectory(FileConnection src, FileConnection dest,
			String excluded, AlertBox.AlertInfo progressInfo)
		{
			// Each call owns both connections. The directory and file branches close them, and
			// each child pair is opened below and handed to the recursive call.
			if (progressInfo.mIsCancel)
			{
				return;
			}

			if (!src.exists())
			{
				throw new java.io.IOException(
					"copyFiles: Can not find source: " + src.getPath() + ".");
			}
			else if (!src.canRead())
			{
				throw new java.io.IOException(
					"copyFiles: No right to source: " + src.getPath() + ".");
			}
			else if (src.isDirectory())
			{
				try
				{
					if (!dest.exists())
					{
						dest.mkdir();
					}

					java.util.Enumeration sourceEnumeration = src.list("*", true);

					while (sourceEnumeration.hasMoreElements())
					{
						// The entry name keeps its case for both URLs; only the exclusion check
						// compares it lower-cased.
						string s = sourceEnumeration.nextElement().ToString();

						// Only the entry is lowercased, so excluded must be given in lower case to
						// match. It works as a name prefix; for example, "tmp" skips both "Tmp1/"
						// and "tmp.txt".
						if (excluded == null || !System.StringEx.startsWith(System.StringEx.toLowerCase(s), excluded))
						{
							FileConnection nextf =
								(FileConnection) Connector.open(dest.getURL() + s, Connector.READ_WRITE);
							FileConnection nexts =
								(FileConnection) Connector.open(src.getURL() + s, Connector.READ);

							copyDirectory(nexts, nextf, excluded, progressInfo);
						}
					}
				}
				finally
				{
					dest.close();
					src.close();
				}
			}
			else
			{
				InputStream istream = null;
				OutputStream os = null;
				try
				{
					// An existing destination file is deleted and created again, so the copy
					// replaces it rather than overwriting it in place.
					if (dest.exists())
					{
						dest.delete();
					}

					dest.create();
					istream = src.openInputStream();
					os = dest.openOutputStream();

					int bytes;

					long total0 = src.fileSize();

					// Per-file progress is shown only for sources of at least 1,000,000 bytes.
					// With 5,000,000 bytes, delta is 500,000: 0% shows after the first chunk, then
					// 10% once more than 500,000 bytes have been read, 20% past 1,000,000, and so
					// on.
					bool useProgress = total0 >= (1000L * 1000);

					long total = 0;
					long delta = total0 / 10;
					int ten = 0;

					// Cancel is checked after each read, so a cancelled copy stops and leaves the
					// bytes already written in dest.
					while ((bytes = istream.read(mBuffer)) >= 0 && !progressInfo.mIsCancel)
					{
						if (bytes > 0)
						{
							os.write(mBuffer, 0, bytes);
						}

						if (useProgress)
						{
							if (total > (delta * ten))
							{
								progressInfo.setInfo(" kopiert:" + mCount + "(" + (ten * 10) + "%)");
								ten++;
							}

							total += bytes;
						}
					}

					mCount++;
					if (progressInfo != null && ((mCount % 10) == 0))
					{
						progressInfo.setInfo(" kopiert:" + mCount);
					}
				}
				catch (java.io.IOException ioe)
				{
					// The IOException is replaced by one naming both URLs, and its original
					// message is not kept.
					java.io.IOException ex =
						new java.io.IOException("copyFiles: Unable to copy file: " +
						                        src.getURL() + " to " + dest.getURL());
					throw ex;
				}
				finally
				{
					// Each close is guarded on its own so that one failing stream does not keep
					// the others open; errors here are discarded.
					if (os != null)
					{
						try
						{
							os.flush();
							os.close();
						}
						catch (System.Exception e)
						{
						}
					}

					if (istream != null)
					{
						try
						{
							istream.close();
						}
						catch (System.Exception e)
						{
						}
					}
					if (dest != null)
					{
						try
						{
							dest.close();
						}
						catch (System.Exception e)
						{
						}
					}
					if (src != null)
					{
						try
						{
							src.close();
						}
						catch (System.Exception e)
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// One trailing slash is removed first, so "a/b/c/" and "a/b/c" both give "c". A name
		/// without a slash is returned whole.
		/// </summary>
		public static String getFileFromPath(String path)
		{
			if (System.StringEx.endsWith(path, "/"))
			{
				path = System.StringEx.substring(path, 0, System.StringEx.Length(path) - 1);
			}

			int ls = System.StringEx.lastIndexOf(path, '/');

			if (ls < 0)
			{
				return path;
			}
			else
			{
				return System.StringEx.substring(path, ls + 1);
			}
		}

		/// <summary>
		/// Cuts at the last dot anywhere in the string, so "x.tar.gz" gives "x.tar". Null is
		/// returned as is.
		/// </summary>
		public static String removeExt(String fileName)
		{
			if (fileName == null)
			{
				return fileName;
			}

			int ls = System.StringEx.lastIndexOf(fileName, '.');

			if (ls >= 0)
			{
				return System.StringEx.substring(fileName, 0, ls);
			}
			else
			{
				return fileName;
			}
		}

		/// <summary>
		/// The result includes the dot, for example ".gz" for "x.tar.gz". Returns "" when there is
		/// no dot and null for null.
		/// </summary>
		public static String getExt(String fileName)
		{
			if (fileName == null)
			{
				return fileName;
			}

			int ls = System.StringEx.lastIndexOf(fileName, '.');

			if (ls >= 0)
			{
				return System.StringEx.substring(fileName, ls);
			}
			else
			{
				return "";
			}
		}

		public static String getFileFromPathNoExt(String path)
		{
			return removeExt(getFileFromPath(path));
		}

		/// <summary>
		/// A trailing slash is not stripped first, so "a/b/c" gives "a/b" while "a/b/c/" gives
		/// "a/b/c". Returns "" when there is no slash.
		/// </summary>
		public static String getDirectoryFromPath(String path)
		{
			int ls = System.StringEx.lastIndexOf(path, '/');

			if (ls < 0)
			{
				return "";
			}
			else
			{
				return System.StringEx.substring(path, 0, ls);
			}
		}

		/// <summary>
		/// Returns false when the name already exists, checked with a temporary connection, or when
		/// the opened connection shows it as a directory. Otherwise it creates the directory,
		/// records it in the name cache and returns true. Errors are rethrown after the connection
		/// is closed.
		/// </summary>
		public static bool createDirectory(String filename)
		{
			if (exists(filename))
			{
				return false;
			}

			FileConnection fc = null;
			try
			{
				fc = (FileConnection) Connector.open(filename, Connector.READ_WRITE);
				if (exists(filename, fc))
				{
					if (fc.isDirectory())
					{
						return false;
					}
				}

				fc.mkdir();
				setExists(System.StringEx.toLowerCase(filename), true);
			}
			catch (System.Exception e)
			{
				throw e;
			}
			finally
			{
				if (fc != null)
				{
					fc.close();
				}
			}

			return true;
		}

		/// <summary>
		/// Combine paths
		/// </summary>
		public static String combinePath(String path, String file)
		{
			// At most one leading slash is dropped from file and one separator is added, so
			// ("dir", "/x") and ("dir/", "x") both give "dir/x".
			if (System.StringEx.startsWith(file, "/"))
			{
				file = System.StringEx.substring(file, 1);
			}

			if (System.StringEx.endsWith(path, "/"))
			{
				return (path + file);
			}
			else
			{
				return (path + "/" + file);
			}
		}

		/// <summary>
		/// Clears both name caches before renaming, and a missing source throws WmException.
		/// FileConnection.rename takes a new name within the same directory, not a full path.
		/// </summary>
		public static void rename(String filename, String newname)
		{
			deleteCache();

			FileConnection fc = (FileConnection) Connector.open(filename, Connector.READ_WRITE);
			try
			{
				if (!fc.exists())
				{
					throw new WmException(StringTable.mError_0051, filename);
				}

				fc.rename(newname);
				String n = fc.getPath();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Close connections
				if (fc != null)
				{
					fc.close();
				}
			}
		}

		/// <summary>
		/// Copies until read reports no more bytes (0 or -1) and leaves both streams open for the
		/// caller.
		/// </summary>
		public static void copyStreamContent(InputStream srcStream, OutputStream dstStream)
		{
			byte[] buffer = new byte[4096];
			while (true)
			{
				int bytesRead = srcStream.read(buffer);
				if (bytesRead <= 0)
				{
					break;
				}
				dstStream.write(buffer, 0, bytesRead);
			}
		}

		/// <summary>
		/// Runs two nested operations. The reader opens the source for reading, and inside its
		/// callback a writer opens the destination in MODE_WRITE and pumps the source stream into
		/// it. The writer closes the destination before the reader's finally closes the source.
		/// </summary>
		public static void copyFile(String srcfile, String dstfile)
		{
			new FileCopyReader(srcfile, dstfile)
				.process();
		}

		public class FileCopyReader : FileIo
		{
			private String dstfile;
			public FileCopyReader(String fileName, String dstfile) : base(fileName)
			{
				this.dstfile = dstfile;
			}
			public FileCopyReader(String fileName, int mode, String dstfile) : base(fileName, mode)
			{
				this.dstfile = dstfile;
			}
			public FileCopyReader(String fileName, int mode, int flags, String dstfile) : base(fileName, mode, flags)
			{
				this.dstfile = dstfile;
			}
			public FileCopyReader(String fileName, int mode, Object context, String dstfile) : base(fileName, mode, context)
			{
				this.dstfile = dstfile;
			}

			/// <summary>
			/// The whole write runs inside this callback because process() closes the source stream
			/// as soon as the callback returns.
			/// </summary>
			public override void process(InputStream src_istream, OutputStream src_ostream,
				Object src_context)
			{
				new FileCopyWriter(dstfile, FileIo.MODE_WRITE,
					src_istream).process();
			}

			public class FileCopyWriter : FileIo
			{
				private InputStream src_istream;
				public FileCopyWriter(String fileName, InputStream src_istream) : base(fileName)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriter(String fileName, int mode, InputStream src_istream) : base(fileName, mode)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriter(String fileName, int mode, int flags, InputStream src_istream) : base(fileName, mode, flags)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriter(String fileName, int mode, Object context, InputStream src_istream) : base(fileName, mode, context)
				{
					this.src_istream = src_istream;
				}

				/// <summary>
				/// Unlike copyStreamContent, a read of 0 bytes repeats the loop, and only -1 ends
				/// it.
				/// </summary>
				public override void process(InputStream dst_istream, OutputStream dst_ostream,
					Object dst_context)
				{
					byte[] buffer = new byte[2048];
					int bytesRead = 0;
					while (true)
					{
						bytesRead = src_istream.read(buffer);
						if (bytesRead > 0)
						{
							dst_ostream.write(buffer, 0, bytesRead);
						}
						else if (bytesRead == -1)
						{
							break;
						}
					}
				}
			}

			/// <summary>
			/// Pumps the stream with the same loop as FileCopyWriter.
			/// </summary>
			public class FileCopyWriterAlt : FileIo
			{
				private InputStream src_istream;
				public FileCopyWriterAlt(String fileName, InputStream src_istream) : base(fileName)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriterAlt(String fileName, int mode, InputStream src_istream) : base(fileName, mode)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriterAlt(String fileName, int mode, int flags, InputStream src_istream) : base(fileName, mode, flags)
				{
					this.src_istream = src_istream;
				}
				public FileCopyWriterAlt(String fileName, int mode, Object context, InputStream src_istream) : base(fileName, mode, context)
				{
					this.src_istream = src_istream;
				}

				public override void process(InputStream dst_istream, OutputStream dst_ostream,
					Object dst_context)
				{
					byte[] buffer = new byte[2048];
					int bytesRead = 0;
					while (true)
					{
						bytesRead = src_istream.read(buffer);
						if (bytesRead > 0)
						{
							dst_ostream.write(buffer, 0, bytesRead);
						}
						else if (bytesRead == -1)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs the same two-step copy as FileCopyReader, using its own writer class.
		/// </summary>
		public class CallbackFileCopyReader : FileIo
		{
			private String dstfile;
			public CallbackFileCopyReader(String fileName, String dstfile) : base(fileName)
			{
				this.dstfile = dstfile;
			}
			public CallbackFileCopyReader(String fileName, int mode, String dstfile) : base(fileName, mode)
			{
				this.dstfile = dstfile;
			}
			public CallbackFileCopyReader(String fileName, int mode, int flags, String dstfile) : base(fileName, mode, flags)
			{
				this.dstfile = dstfile;
			}
			public CallbackFileCopyReader(String fileName, int mode, Object context, String dstfile) : base(fileName, mode, context)
			{
				this.dstfile = dstfile;
			}
			public override void process(InputStream src_istream, OutputStream src_ostream,
				Object src_context)
			{
				new CallbackFileCopyWriter(dstfile, FileIo.MODE_WRITE,
					src_istream).process();
			}

			public class CallbackFileCopyWriter : FileIo
			{
				private InputStream src_istream;
				public CallbackFileCopyWriter(String fileName, InputStream src_istream) : base(fileName)
				{
					this.src_istream = src_istream;
				}
				public CallbackFileCopyWriter(String fileName, int mode, InputStream src_istream) : base(fileName, mode)
				{
					this.src_istream = src_istream;
				}
				public CallbackFileCopyWriter(String fileName, int mode, int flags, InputStream src_istream) : base(fileName, mode, flags)
				{
					this.src_istream = src_istream;
				}
				public CallbackFileCopyWriter(String fileName, int mode, Object context, InputStream src_istream) : base(fileName, mode, context)
				{
					this.src_istream = src_istream;
				}

				/// <summary>
				/// Same loop as FileCopyWriter: zero-byte reads continue, and -1 ends the copy.
				/// </summary>
				public override void process(InputStream dst_istream, OutputStream dst_ostream,
					Object dst_context)
				{
					byte[] buffer = new byte[2048];
					int bytesRead = 0;
					while (true)
					{
						bytesRead = src_istream.read(buffer);
						if (bytesRead > 0)
						{
							dst_ostream.write(buffer, 0, bytesRead);
						}
						else if (bytesRead == -1)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The one-slot array is how the callback hands the loaded bytes back.
		/// </summary>
		public static byte[] file2buffer(String file_path)
		{
			byte[][] rt = new byte[1][];
			new BufferLoader(file_path, rt).process();
			return rt[0];
		}

		public class BufferLoader : FileIo
		{
			private byte[][] result;
			public BufferLoader(String fileName, byte[][] result) : base(fileName)
			{
				this.result = result;
			}
			public BufferLoader(String fileName, int mode, byte[][] result) : base(fileName, mode)
			{
				this.result = result;
			}
			public BufferLoader(String fileName, int mode, int flags, byte[][] result) : base(fileName, mode, flags)
			{
				this.result = result;
			}
			public BufferLoader(String fileName, int mode, Object context, byte[][] result) : base(fileName, mode, context)
			{
				this.result = result;
			}
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				FileIo fileIo = this;

				// getFileConnection is null for resource, packed and HTTP reads.
				if (fileIo.getFileConnection() == null)
				{
					ByteArrayOutputStream bos = new ByteArrayOutputStream();
					copyStreamContent(istream, bos);
					result[0] = bos.toByteArray();
					return;
				}
				DataInputStream din = new DataInputStream(istream);
				// The buffer is sized from the file connection, while resource and packed files
				// are read to their end above; files above int range would overflow the cast.
				result[0] = new byte[(int)fileIo.getFileSize()];
				din.readFully(result[0]);
			}
		}

		public class CallbackBufferLoader : FileIo
		{
			private byte[][] result;
			public CallbackBufferLoader(String fileName, byte[][] result) : base(fileName)
			{
				this.result = result;
			}
			public CallbackBufferLoader(String fileName, int mode, byte[][] result) : base(fileName, mode)
			{
				this.result = result;
			}
			public CallbackBufferLoader(String fileName, int mode, int flags, byte[][] result) : base(fileName, mode, flags)
			{
				this.result = result;
			}
			public CallbackBufferLoader(String fileName, int mode, Object context, byte[][] result) : base(fileName, mode, context)
			{
				this.result = result;
			}
			/// <summary>
			/// Always sizes the buffer from getFileSize, so without a file connection the result is
			/// a zero-length array and the stream is not read.
			/// </summary>
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				FileIo fileIo = this;
				DataInputStream din = new DataInputStream(istream);
				result[0] = new byte[(int)fileIo.getFileSize()];
				din.readFully(result[0]);
			}
		}

		/// <summary>
		/// Collects the listing of fc, with f passed as list's includeHidden argument, and returns
		/// a new array sorted by orderMode through MathUtil.mergeSort. fc stays open.
		/// </summary>
		public static Object[] listFilesSorted(FileConnection fc, String filter, bool f, IComparator orderMode)
		{
			java.util.Enumeration e = fc.list(filter, f);

			VectorNS v = new VectorNS();
			while (e.hasMoreElements())
			{
				Object element = e.nextElement();
				v.addElement(element);
			}
			v.trimToSize();
			Object[] src = v.getAllElements();
			Object[] dst = new Object[src.Length];
			MathUtil.mergeSort(src, dst, 0, orderMode);

			return dst;
		}

		/// <summary>
		/// Reads the whole file in MODE_READ into memory.
		/// </summary>
		public static byte[] getFileData(String fileName)
		{
			ByteArrayOutputStream bos = new ByteArrayOutputStream();

			new DataCollector(fileName, bos).process();

			return bos.toByteArray();
		}

		public class DataCollector : FileIo
		{
			private java.io.ByteArrayOutputStream bos;
			public DataCollector(string fileName, java.io.ByteArrayOutputStream bos) : base(fileName)
			{
				this.bos = bos;
			}
			public DataCollector(string fileName, int mode, java.io.ByteArrayOutputStream bos) : base(fileName, mode)
			{
				this.bos = bos;
			}
			public DataCollector(string fileName, int mode, int flags, java.io.ByteArrayOutputStream bos) : base(fileName, mode, flags)
			{
				this.bos = bos;
			}
			public DataCollector(string fileName, int mode, object context, java.io.ByteArrayOutputStream bos) : base(fileName, mode, context)
			{
				this.bos = bos;
			}
			/// <summary>
			/// Stops at the first read that returns 0 or -1.
			/// </summary>
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				byte[] buffer = new byte[2048];
				while (true)
				{
					int bytesRead = istream.read(buffer);
					if (bytesRead <= 0)
					{
						break;
					}
					bos.write(buffer, 0, bytesRead);
				}
			}
		}

		public class DataCollector2 : FileIo
		{
			private java.io.ByteArrayOutputStream bos;
			public DataCollector2(string fileName, java.io.ByteArrayOutputStream bos) : base(fileName)
			{
				this.bos = bos;
			}
			public DataCollector2(string fileName, int mode, java.io.ByteArrayOutputStream bos) : base(fileName, mode)
			{
				this.bos = bos;
			}
			public DataCollector2(string fileName, int mode, int flags, java.io.ByteArrayOutputStream bos) : base(fileName, mode, flags)
			{
				this.bos = bos;
			}
			public DataCollector2(string fileName, int mode, object context, java.io.ByteArrayOutputStream bos) : base(fileName, mode, context)
			{
				this.bos = bos;
			}
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				byte[] buffer = new byte[2048];
				while (true)
				{
					int bytesRead = istream.read(buffer);
					if (bytesRead <= 0)
					{
						break;
					}
					bos.write(buffer, 0, bytesRead);
				}
			}
		}

		/// <summary>
		/// Reads only about the last maxLines * 150 bytes. For maxLines 20 and a 10,000-byte file,
		/// 7,000 bytes are skipped, the partial first line is dropped and at most the last 20 lines
		/// are kept. A file shorter than the window is read whole, and maxLines 0 skips an entire
		/// non-empty file and returns nothing.
		/// </summary>
		public static java.util.Vector file2LinesFromEnd(String fileName, int maxLines)
		{
			long offsetFromEnd = maxLines*150;
			java.util.Vector ret = new java.util.Vector();
			new LinesFromEndReader(fileName, maxLines, ret, offsetFromEnd).process();
			return ret;
		}

		public class LinesFromEndReader : FileIo
		{
			private int maxLines;
			private java.util.Vector ret;
			private long offsetFromEnd;
			public LinesFromEndReader(string fileName, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public LinesFromEndReader(string fileName, int mode, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public LinesFromEndReader(string fileName, int mode, int flags, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode, flags)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public LinesFromEndReader(string fileName, int mode, object context, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode, context)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}

			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				FileIo fileIo = this;
				long fileSize = fileIo.getFileSize();
				// A negative window means read from the start. Without a file connection
				// getFileSize is 0, so skip is not positive and nothing is skipped.
				long skip = offsetFromEnd<0?0:fileSize - offsetFromEnd;

				if (skip > 0)
				{
					istream.skip(skip);
				}

				String line = null;

				BufferedReader2 r = new BufferedReader2(new InputStreamReader(istream));

				if (skip > 0)
				{
					// After skipping, the stream starts in the middle of a line, so that fragment
					// is discarded.
					r.readLine();
				}

				while ((line = r.readLine()) != null)
				{
					ret.addElement(line);
				}
				r.close();

				// Lines are removed from the front, which keeps the newest maxLines; a value of 0
				// or less keeps every line read.
				if (maxLines > 0)
				{
					int size = ret.size() - maxLines;

					if (size > 0)
					{
						for (int a = 0; a < size; a++)
						{
							ret.removeElementAt(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Behaves the same as LinesFromEndReader.
		/// </summary>
		public class DataFromEndReader : FileIo
		{
			private int maxLines;
			private java.util.Vector ret;
			private long offsetFromEnd;
			public DataFromEndReader(string fileName, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public DataFromEndReader(string fileName, int mode, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public DataFromEndReader(string fileName, int mode, int flags, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode, flags)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}
			public DataFromEndReader(string fileName, int mode, object context, int maxLines, java.util.Vector ret, long offsetFromEnd) : base(fileName, mode, context)
			{
				this.maxLines = maxLines;
				this.ret = ret;
				this.offsetFromEnd = offsetFromEnd;
			}

			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				FileIo fileIo = this;
				long fileSize = fileIo.getFileSize();
				long skip = offsetFromEnd<0?0:fileSize - offsetFromEnd;

				if (skip > 0)
				{
					istream.skip(skip);
				}

				String line = null;

				BufferedReader2 r = new BufferedReader2(new InputStreamReader(istream));

				if (skip > 0)
				{
					r.readLine();
				}

				while ((line = r.readLine()) != null)
				{
					ret.addElement(line);
				}
				r.close();

				if (maxLines > 0)
				{
					int size = ret.size() - maxLines;

					if (size > 0)
					{
						for (int a = 0; a < size; a++)
						{
							ret.removeElementAt(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the whole file through DataReader, using a 1024-byte buffer allocated here.
		/// </summary>
		public static byte[] file2Data(String fileName)
		{
			byte[] buffer = new byte[1024];
			ByteArrayOutputStream data = new ByteArrayOutputStream();

			new DataReader(fileName, buffer, data)
				.process();

			return data.toByteArray();
		}

		public class DataReader : FileIo
		{
			private byte[] buffer;
			private java.io.ByteArrayOutputStream data;
			public DataReader(string fileName, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public DataReader(string fileName, int mode, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public DataReader(string fileName, int mode, int flags, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode, flags)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public DataReader(string fileName, int mode, object context, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode, context)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				while (true)
				{
					int bytesRead = istream.read(buffer);
					if (bytesRead <= 0)
					{
						break;
					}
					data.write(buffer, 0, bytesRead);
				}
			}
		}

		public class CallbackDataReader : FileIo
		{
			private byte[] buffer;
			private java.io.ByteArrayOutputStream data;
			public CallbackDataReader(string fileName, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public CallbackDataReader(string fileName, int mode, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public CallbackDataReader(string fileName, int mode, int flags, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode, flags)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public CallbackDataReader(string fileName, int mode, object context, byte[] buffer, java.io.ByteArrayOutputStream data) : base(fileName, mode, context)
			{
				this.buffer = buffer;
				this.data = data;
			}
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				while (true)
				{
					int bytesRead = istream.read(buffer);
					if (bytesRead <= 0)
					{
						break;
					}
					data.write(buffer, 0, bytesRead);
				}
			}
		}

		/// <summary>
		/// Replaces the file with data in MODE_WRITE. The name must open as a FileConnection,
		/// because otherwise the callback receives a null output stream.
		/// </summary>
		public static void data2File(byte[] data, String fileName)
		{
			new DataWriter(fileName, MODE_WRITE, data)
				.process();
		}

		public class DataWriter : FileIo
		{
			private byte[] data;
			public DataWriter(String fileName, byte[] data) : base(fileName)
			{
				this.data = data;
			}
			public DataWriter(String fileName, int mode, byte[] data) : base(fileName, mode)
			{
				this.data = data;
			}
			public DataWriter(String fileName, int mode, int flags, byte[] data) : base(fileName, mode, flags)
			{
				this.data = data;
			}
			public DataWriter(String fileName, int mode, Object context, byte[] data) : base(fileName, mode, context)
			{
				this.data = data;
			}
			/// <summary>
			/// Writes the whole array in one call; process() flushes and closes the stream
			/// afterwards.
			/// </summary>
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				ostream.write(data);
			}
		}

		/// <summary>
		/// Writes its array in the same way as DataWriter.
		/// </summary>
		public class CallbackDataWriter : FileIo {
			private byte[] data;
			public CallbackDataWriter(String fileName, byte[] data) : base(fileName)
			{
				this.data = data;
			}
			public CallbackDataWriter(String fileName, int mode, byte[] data) : base(fileName, mode)
			{
				this.data = data;
			}
			public CallbackDataWriter(String fileName, int mode, int flags, byte[] data) : base(fileName, mode, flags)
			{
				this.data = data;
			}
			public CallbackDataWriter(String fileName, int mode, Object context, byte[] data) : base(fileName, mode, context)
			{
				this.data = data;
			}
			public override void process(InputStream istream, OutputStream ostream, Object context)
			{
				ostream.write(data);
			}
		}
    }
}
