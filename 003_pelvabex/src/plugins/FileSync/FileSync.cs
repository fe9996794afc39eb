using pelvabex.apps.common;

namespace pelvabex.plugins.FileSync
{
	/// <summary>
	/// The sync plugin (FileSyncDialog and FileSyncClient): its name and the app it works for.
	/// </summary>
	public class FileSync : java.lang.ObjectJava
	{
		public static IApplication mApp;

		public static string getPluginName()
		{
			return "FileSync";
		}
	}
}
