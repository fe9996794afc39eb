using System;
using System.Threading;
using javax.microedition.io;
using javax.microedition.io.file;

namespace pelvabex.io
{
	/// <summary>
	/// Opens the program's files, also the files packed in a package file (".pk"). A path that
	/// goes through a package names the package and then the file in it:
	/// "file:///root/touren/t1.pk/tour.trk".
	///
	/// A package holds its table first and then the files' bytes one after the other, all
	/// numbers big-endian (DataOutputStream): int count, then per file its name (writeUTF, the
	/// path in the package without a leading '/'), int offset from the start of the package and
	/// int length. Packages carry a text file "@files" that lists their files: a first line (a
	/// header, e.g. the count) and then one line per file, its path with a leading '/'.
	///
	/// The instance stands for an opened package; its Open flag, mCurAdr and wait/notify are the
	/// hand-over that FileInputStream's shared-stream mode uses.
	/// </summary>
	public class FileDB : java.lang.ObjectJava
	{
		/// <summary>
		/// Mode bit: a file that is missing here is fetched from the net (NetContentLoader).
		/// </summary>
		public const int MODE_NET = 16;

		public static java.util.Hashtable<string, FileDB> mPackages = new java.util.Hashtable<string, FileDB>();

		public string mPath;
		public java.util.Hashtable<string, int[]> mTable = new java.util.Hashtable<string, int[]>();
		public bool Open;
		public int mCurAdr;
		public java.io.InputStream mStream;

		public FileDB(string packagePath)
		{
			mPath = packagePath;
			FileConnection fc = (FileConnection) Connector.open(packagePath, Connector.READ);
			try
			{
				if (!fc.exists())
				{
					throw new java.io.IOException("package not found \"" + packagePath + "\"");
				}
				java.io.DataInputStream din = fc.openDataInputStream();
				try
				{
					int count = din.readInt();
					for (int i = 0; i < count; i++)
					{
						string name = din.readUTF();
						int offset = din.readInt();
						int length = din.readInt();
						mTable.put(name, new int[] { offset, length });
					}
				}
				finally
				{
					din.close();
				}
			}
			finally
			{
				fc.close();
			}
		}

		/// <summary>
		/// The bytes of a file of the package, or null if it holds none of that name.
		/// </summary>
		public virtual byte[] read(string name)
		{
			int[] e = mTable.get(name.TrimStart('/'));
			if (e == null)
			{
				return null;
			}
			FileConnection fc = (FileConnection) Connector.open(mPath, Connector.READ);
			try
			{
				java.io.DataInputStream din = fc.openDataInputStream();
				try
				{
					long skip = e[0];
					while (skip > 0)
					{
						long n = din.skip(skip);
						if (n <= 0)
						{
							throw new java.io.EOFException();
						}
						skip -= n;
					}
					byte[] data = new byte[e[1]];
					din.readFully(data, 0, data.Length);
					return data;
				}
				finally
				{
					din.close();
				}
			}
			finally
			{
				fc.close();
			}
		}

		public virtual void close()
		{
			if (mStream != null)
			{
				try { mStream.close(); } catch (Exception) { }
				mStream = null;
			}
			mCurAdr = 0;
		}

		public new virtual void wait(int timeout)
		{
			Monitor.Wait(this, timeout);
		}

		public new virtual void notify()
		{
			Monitor.PulseAll(this);
		}

		/// <summary>
		/// Forgets the opened packages (after maps or packages were replaced).
		/// </summary>
		public static void clear()
		{
			lock (mPackages)
			{
				for (java.util.Enumeration<FileDB> e = mPackages.elements(); e.hasMoreElements(); )
				{
					e.nextElement().close();
				}
				mPackages.clear();
			}
		}

		public static FileDB getPackage(string packagePath)
		{
			lock (mPackages)
			{
				FileDB db = mPackages.get(packagePath);
				if (db == null)
				{
					db = new FileDB(packagePath);
					mPackages.put(packagePath, db);
				}
				return db;
			}
		}

		public static FileInputStream getFile(string path, FileInputStream fis, int mode)
		{
			return getFile(path, null, fis, mode, 0, null);
		}

		/// <summary>
		/// Opens the file into fis (a new FileInputStream when null; a decrypting subclass reads
		/// its bytes through its own read). Null when the file is not there. url is where the
		/// file is fetched from in MODE_NET (derived from the path when null); version and
		/// errorInfo are the map's version and the place for an HTTP error.
		/// </summary>
		public static FileInputStream getFile(string path, string url, FileInputStream fis, int mode, int version, IoErrorInfo errorInfo)
		{
			if (fis == null)
			{
				fis = new FileInputStream();
			}
			fis.mByteCount = 0;
			int pk = path.IndexOf(".pk/", StringComparison.OrdinalIgnoreCase);
			if (pk >= 0)
			{
				FileDB db = getPackage(path.Substring(0, pk + 3));
				byte[] data = db.read(path.Substring(pk + 4));
				if (data == null)
				{
					return null;
				}
				fis.open(data);
				return fis;
			}
			FileConnection fc = (FileConnection) Connector.open(path, Connector.READ);
			if (!fc.exists())
			{
				fc.close();
				if ((mode & MODE_NET) == 0 || NetContentLoader.getInstance().downloadFileMarker(path, url, -1, errorInfo) == null)
				{
					return null;
				}
				fc = (FileConnection) Connector.open(path, Connector.READ);
			}
			fis.open(fc);
			if (fis.isEmpty())
			{
				fc.close();
				return null;
			}
			return fis;
		}
	}
}
