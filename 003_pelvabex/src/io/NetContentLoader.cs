using System;
using pelvabex.util;

namespace pelvabex.io
{
	/// <summary>
	/// Fetches net content (net maps, their tiles and height files, location databases) into the
	/// local net cache, the folder Application.DIR_NET, through the program's HTTP client
	/// (HttpConnectionEx). A file of the cache has the same relative path on the content server,
	/// whose URL is the application property "NetServer" (default http://maps.example/net/).
	/// The net properties (map groups, map resolution, the net maps) are the file "net.mf" in the
	/// cache; the net maps' descriptors are packed in "net.pk" beside it.
	/// </summary>
	public class NetContentLoader : java.lang.ObjectJava
	{
		/// <summary>
		/// Flags of getProperties/getPropertiesPkFileFullPath: use only what the cache holds, or
		/// also fetch what is missing.
		/// </summary>
		public const int DontDownloadIfNotExists = 1;
		public const int ExtractFromResource = 2;

		public const string PROPERTIES_FILE = "net.mf";
		public const string PROPERTIES_PK_FILE = "net.pk";
		public const string DEFAULT_SERVER = "http://maps.example/net/";

		public static NetContentLoader mInstance;

		public MyHashtable mProperties;

		public static NetContentLoader getInstance()
		{
			if (mInstance == null)
			{
				mInstance = new NetContentLoader();
			}
			return mInstance;
		}

		/// <summary>
		/// The local net cache, with a trailing '/'.
		/// </summary>
		public virtual string getLocalBasePath()
		{
			return StringHelper.ensureSlashAtTheEnd(pelvabex.apps.common.Application.getInstance().getDirectory(pelvabex.apps.common.Application.DIR_NET));
		}

		public virtual string getServerUrl()
		{
			string srv = pelvabex.apps.common.Application.getInstance().getMidletProperty("NetServer");
			return StringHelper.ensureSlashAtTheEnd(srv == null || srv.Length == 0 ? DEFAULT_SERVER : srv);
		}

		/// <summary>
		/// The server URL of a file of the cache, or null for a path outside it.
		/// </summary>
		public virtual string getRemoteUrl(string localPath)
		{
			string local = getLocalBasePath();
			if (!localPath.StartsWith(local, StringComparison.Ordinal))
			{
				return null;
			}
			return getServerUrl() + localPath.Substring(local.Length);
		}

		/// <summary>
		/// Fetches remoteUrl (the path's own server URL when null or empty, as a map without tile
		/// URLs gives it) and stores it at localPath;
		/// the bytes, or null when the server does not give them (its HTTP code then goes to
		/// errorInfo). expectedSize is the size the caller knows, -1 when none.
		/// </summary>
		public virtual byte[] downloadFileMarker(string localPath, string remoteUrl, int expectedSize, IoErrorInfo errorInfo)
		{
			if (remoteUrl == null || remoteUrl.Length == 0)
			{
				remoteUrl = getRemoteUrl(localPath);
				if (remoteUrl == null)
				{
					return null;
				}
			}
			byte[] data;
			try
			{
				data = HttpConnectionEx.getInstance().getOrPost(remoteUrl, null, null, null);
			}
			catch (HttpException e)
			{
				if (errorInfo != null)
				{
					errorInfo.mHttpErrorCode = e.mErrorCode;
				}
				return null;
			}
			if (data == null)
			{
				return null;
			}
			FileIo.createDirectoryRecursive(FileIo.getDirectoryFromPath(localPath));
			FileIo.data2File(data, localPath);
			return data;
		}

		/// <summary>
		/// The file's bytes from the cache, fetched first when it is not there; null when it
		/// cannot be had. maxSize and flags are the caller's limits (0 for none); for a file larger
		/// than maxSize null is returned (the fetched file stays in the cache).
		/// </summary>
		public virtual byte[] downloadFile(string localPath, int maxSize, int flags)
		{
			byte[] data;
			if (FileIo.exists(localPath))
			{
				data = FileIo.file2buffer(localPath);
			}
			else
			{
				data = downloadFileMarker(localPath, null, -1, null);
			}
			if (data != null && maxSize > 0 && data.Length > maxSize)
			{
				return null;
			}
			return data;
		}

		public virtual void downloadFile(string localPath)
		{
			if (downloadFile(localPath, 0, 0) == null)
			{
				throw new java.io.IOException("download failed \"" + localPath + "\"");
			}
		}

		/// <summary>
		/// Fetches the file even when the cache holds it.
		/// </summary>
		public virtual byte[] downloadFileForceDownload(string localPath)
		{
			byte[] data = downloadFileMarker(localPath, null, -1, null);
			if (data == null)
			{
				throw new java.io.IOException("download failed \"" + localPath + "\"");
			}
			return data;
		}

		public virtual bool hasLocalProperties()
		{
			return FileIo.exists(getLocalBasePath() + PROPERTIES_FILE);
		}

		/// <summary>
		/// The net properties; with DontDownloadIfNotExists only from the cache (null when it has
		/// none), otherwise fetched when missing.
		/// </summary>
		public virtual MyHashtable getProperties(int flags)
		{
			if (mProperties != null)
			{
				return mProperties;
			}
			string path = getLocalBasePath() + PROPERTIES_FILE;
			byte[] data;
			if ((flags & DontDownloadIfNotExists) != 0)
			{
				if (!FileIo.exists(path))
				{
					return null;
				}
				data = FileIo.file2buffer(path);
			}
			else
			{
				data = downloadFile(path, 0, 0);
				if (data == null)
				{
					return null;
				}
			}
			MyHashtable props = new MyHashtable();
			props.load(new java.io.ByteArrayInputStream(data));
			mProperties = props;
			return props;
		}

		/// <summary>
		/// The net package of map descriptors ("net.pk" in the cache), fetched when missing unless
		/// the flags say DontDownloadIfNotExists; the net properties that go with it are fetched
		/// alike.
		/// </summary>
		public virtual string getPropertiesPkFileFullPath(int flags)
		{
			string path = getLocalBasePath() + PROPERTIES_PK_FILE;
			if ((flags & DontDownloadIfNotExists) == 0 && !FileIo.exists(path))
			{
				downloadFileMarker(path, null, -1, null);
			}
			getProperties(flags);
			return path;
		}

		/// <summary>
		/// The map groups ("group,map,map;group,map") of the net properties; online refetches
		/// them first.
		/// </summary>
		public virtual string getMapGroups(bool online)
		{
			if (online)
			{
				mProperties = null;
				downloadFileMarker(getLocalBasePath() + PROPERTIES_FILE, null, -1, null);
			}
			MyHashtable props = getProperties(DontDownloadIfNotExists);
			return props == null ? null : props.getString("MapGroups");
		}

		/// <summary>
		/// The resolution folder of the net maps ("MapResolution" of the net properties), null
		/// when there are no net properties.
		/// </summary>
		public static string getMapResolution()
		{
			MyHashtable props = getInstance().getProperties(DontDownloadIfNotExists);
			return props == null ? null : props.getString("MapResolution");
		}

		/// <summary>
		/// For a path into the net package ("…/net/net.pk/maps/x/map.mf") the same path in the
		/// cache ("…/net/maps/x/map.mf"), where the files that the descriptor names are kept;
		/// null for any other path.
		/// </summary>
		public static string requestRemovePropertiesPkFileFromPath(string path)
		{
			if (path == null)
			{
				return null;
			}
			string marker = "/" + PROPERTIES_PK_FILE + "/";
			int i = path.IndexOf(marker, StringComparison.Ordinal);
			if (i < 0)
			{
				return null;
			}
			return path.Substring(0, i + 1) + path.Substring(i + marker.Length);
		}
	}
}
