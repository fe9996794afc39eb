using System;
using javax.microedition.io;
using javax.microedition.io.file;

namespace pelvabex.util
{
	/// <summary>
	/// The file system roots and file existence checks through the file connections.
	/// </summary>
	public class DirectoryManager : java.lang.ObjectJava
	{
		/// <summary>
		/// A file system root and the program's folder on it.
		/// </summary>
		public class DirectoryItem : java.lang.ObjectJava
		{
			public string mRootUrl;
			/// <summary>
			/// URL of the program's data folder on this root, with a trailing '/'.
			/// </summary>
			public string mAppPath;
		}

		public static bool doesFileExist(string url)
		{
			FileConnection fc = null;
			try
			{
				fc = (FileConnection) Connector.open(url, Connector.READ);
				return fc.exists();
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (fc != null)
				{
					try { fc.close(); } catch (Exception) { }
				}
			}
		}

		/// <summary>
		/// One item per root that FileSystemRegistry lists; mAppPath is the root's folder of the
		/// same name as the application's own folder (its last path part).
		/// </summary>
		public static DirectoryItem[] getFileSystemRoots()
		{
			java.util.Vector v = new java.util.Vector();
			string app = null;
			try
			{
				string dir = pelvabex.apps.common.Application.getInstance().getDirectory(pelvabex.apps.common.Application.DIR_APP);
				app = pelvabex.io.FileIo.getFileFromPath(dir.TrimEnd('/'));
			}
			catch (Exception)
			{
			}
			java.util.Enumeration e = FileSystemRegistry.listRoots();
			while (e.hasMoreElements())
			{
				string root = (string) e.nextElement();
				DirectoryItem item = new DirectoryItem();
				item.mRootUrl = "file:///" + root;
				item.mAppPath = app == null ? null : StringHelper.ensureSlashAtTheEnd(item.mRootUrl) + app + "/";
				v.addElement(item);
			}
			DirectoryItem[] res = new DirectoryItem[v.size()];
			for (int i = 0; i < res.Length; i++)
			{
				res[i] = (DirectoryItem) v.elementAt(i);
			}
			return res;
		}
	}
}
