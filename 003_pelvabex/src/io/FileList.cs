using System;
using javax.microedition.io;
using javax.microedition.io.file;
using pelvabex.util;

namespace pelvabex.io
{
	/// <summary>
	/// The files under one or more folders (file:/// URLs), found through the file connections
	/// down to a depth: 0 lists the folder itself, 1 also its subfolders, -1 all levels. Names are
	/// kept relative to the folder listed, with '/' between the parts. A file whose name starts
	/// with "--" is a deleted file (the sync marks deletions by renaming).
	/// The text form that fromString reads is one entry a line: "relative name;last modified
	/// (ms)", with a trailing '/' on the name of a folder.
	/// </summary>
	public class FileList : java.lang.ObjectJava
	{
		/// <summary>
		/// Flag: folders are entries of the list too.
		/// </summary>
		public const int FLAG_DIRECTORIES = 1;

		public const string DELETED_PREFIX = "--";

		public java.util.Vector mEntries = new java.util.Vector();

		/// <summary>
		/// One file or folder of the list.
		/// </summary>
		public class FileListEntry : java.lang.ObjectJava
		{
			/// <summary>
			/// The whole URL of the file (for a folder with a trailing '/'); null for an entry read
			/// from text.
			/// </summary>
			public string mFullFileName;
			/// <summary>
			/// Name relative to the listed folder, "dir/file.trk".
			/// </summary>
			public string mRealtivFullFileName;
			public long mLastModified;
			public bool mIsDirectory;

			public FileListEntry(string fullFileName, string relativFullFileName, long lastModified, bool isDirectory)
			{
				mFullFileName = fullFileName;
				mRealtivFullFileName = relativFullFileName;
				mLastModified = lastModified;
				mIsDirectory = isDirectory;
			}

			public virtual string getUrl()
			{
				return mFullFileName;
			}

			/// <summary>
			/// The last part of the name, without a folder's trailing '/'.
			/// </summary>
			public virtual string getFileName()
			{
				return FileIo.getFileFromPath(mRealtivFullFileName.TrimEnd('/'));
			}

			public virtual bool isDeletedFile()
			{
				return getFileName().StartsWith(DELETED_PREFIX, StringComparison.Ordinal);
			}

			private static string replaceName(string path, string name)
			{
				if (path == null)
				{
					return null;
				}
				string p = path.TrimEnd('/');
				int i = p.LastIndexOf('/');
				return (i < 0 ? "" : p.Substring(0, i + 1)) + name;
			}

			/// <summary>
			/// The relative name without the deletion mark.
			/// </summary>
			public virtual string getUndeletedFileName()
			{
				string name = getFileName();
				if (name.StartsWith(DELETED_PREFIX, StringComparison.Ordinal))
				{
					name = name.Substring(DELETED_PREFIX.Length);
				}
				return replaceName(mRealtivFullFileName, name);
			}

			/// <summary>
			/// The name the file gets when it is deleted: "--" + its name, or with fullPath the
			/// whole URL of that name.
			/// </summary>
			public virtual string getDeletedFileName(bool fullPath)
			{
				string name = getFileName();
				if (!name.StartsWith(DELETED_PREFIX, StringComparison.Ordinal))
				{
					name = DELETED_PREFIX + name;
				}
				return fullPath ? replaceName(mFullFileName, name) : name;
			}

			public virtual void markAsDeleted()
			{
				if (!isDeletedFile())
				{
					string name = getDeletedFileName(false);
					mRealtivFullFileName = replaceName(mRealtivFullFileName, name);
					mFullFileName = replaceName(mFullFileName, name);
				}
			}

			/// <summary>
			/// 0 when this entry counts as the same as other. With modification times compared, 1
			/// when this one is newer and -1 when it is older; without them two entries of the
			/// same name are always the same.
			/// </summary>
			public virtual int hasChanged(FileListEntry other, bool compareModifiedTime)
			{
				if (!compareModifiedTime || mLastModified == other.mLastModified)
				{
					return 0;
				}
				return mLastModified > other.mLastModified ? 1 : -1;
			}

			public override string ToString()
			{
				return getFileName();
			}
		}

		public FileList()
		{
		}

		public FileList(int maxDepth, string[] folders) : this(maxDepth, folders, 0)
		{
		}

		/// <summary>
		/// flags: FLAG_DIRECTORIES lists the folders as entries too.
		/// </summary>
		public FileList(int maxDepth, string[] folders, int flags)
		{
			for (int i = 0; i < folders.Length; i++)
			{
				string folder = StringHelper.ensureSlashAtTheEnd(folders[i]);
				list(folder, "", 0, maxDepth, (flags & FLAG_DIRECTORIES) != 0);
			}
		}

		public virtual void list(string folderUrl, string relative, int depth, int maxDepth, bool withDirectories)
		{
			FileConnection fc = (FileConnection) Connector.open(folderUrl, Connector.READ);
			java.util.Vector names = new java.util.Vector();
			try
			{
				if (!fc.exists() || !fc.isDirectory())
				{
					return;
				}
				java.util.Enumeration e = fc.list();
				while (e.hasMoreElements())
				{
					names.addElement(e.nextElement());
				}
			}
			finally
			{
				fc.close();
			}
			for (int i = 0; i < names.size(); i++)
			{
				string name = (string) names.elementAt(i);
				string url = folderUrl + name;
				bool dir = name.EndsWith("/", StringComparison.Ordinal);
				if (dir)
				{
					if (withDirectories)
					{
						mEntries.addElement(new FileListEntry(url, relative + name, lastModified(url), true));
					}
					if (maxDepth < 0 || depth < maxDepth)
					{
						list(url, relative + name, depth + 1, maxDepth, withDirectories);
					}
				}
				else
				{
					mEntries.addElement(new FileListEntry(url, relative + name, lastModified(url), false));
				}
			}
		}

		private static long lastModified(string url)
		{
			FileConnection fc = (FileConnection) Connector.open(url, Connector.READ);
			try
			{
				return fc.lastModified();
			}
			finally
			{
				fc.close();
			}
		}

		public virtual int getFileCount()
		{
			return mEntries.size();
		}

		public virtual FileListEntry getFile(int idx)
		{
			return (FileListEntry) mEntries.elementAt(idx);
		}

		/// <summary>
		/// The entry of that relative name, or null.
		/// </summary>
		public virtual FileListEntry getFile(string relativName)
		{
			for (int i = 0; i < mEntries.size(); i++)
			{
				FileListEntry e = (FileListEntry) mEntries.elementAt(i);
				if (e.mRealtivFullFileName.Equals(relativName))
				{
					return e;
				}
			}
			return null;
		}

		public virtual void addFile(FileListEntry entry)
		{
			mEntries.addElement(entry);
		}

		/// <summary>
		/// The entries in the order of the order mode (its comparator and direction).
		/// </summary>
		public virtual FileListEntry[] getEntriesSorted(OrderMode orderMode)
		{
			object[] src = new object[mEntries.size()];
			for (int i = 0; i < src.Length; i++)
			{
				src[i] = mEntries.elementAt(i);
			}
			object[] dst = new object[src.Length];
			MathUtil.mergeSort(src, dst, 0, orderMode.getComparator());
			FileListEntry[] res = new FileListEntry[dst.Length];
			for (int i = 0; i < dst.Length; i++)
			{
				res[i] = (FileListEntry) dst[i];
			}
			return res;
		}

		/// <summary>
		/// The entries of files that otherFiles lacks or, with modification times compared, holds
		/// in an older state; debug prints each one.
		/// </summary>
		public static FileList changedFiles(bool debug, bool compareModifiedTime, FileList files, FileList otherFiles)
		{
			FileList res = new FileList();
			for (int i = 0; i < files.getFileCount(); i++)
			{
				FileListEntry e = files.getFile(i);
				FileListEntry other = otherFiles.getFile(e.mRealtivFullFileName);
				if (other == null || e.hasChanged(other, compareModifiedTime) > 0)
				{
					if (debug)
					{
						System.SystemJava.out2.println("changed: " + e.mRealtivFullFileName);
					}
					res.addFile(e);
				}
			}
			return res;
		}

		/// <summary>
		/// Reads the text form (see the class); empty lines are passed over.
		/// </summary>
		public static FileList fromString(string text)
		{
			FileList res = new FileList();
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim('\r');
				if (line.Length == 0)
				{
					continue;
				}
				int sep = line.LastIndexOf(';');
				string name = sep < 0 ? line : line.Substring(0, sep);
				long modified = sep < 0 ? 0 : long.Parse(line.Substring(sep + 1));
				bool dir = name.EndsWith("/", StringComparison.Ordinal);
				res.addFile(new FileListEntry(null, name, modified, dir));
			}
			return res;
		}
	}
}
