/*
 * Pairs a local path with a remote path for the same item. Both are set once in the constructor
 * and read back through plain getters.
 */
using pelvabex.apps.common;
using javax.microedition.io;
using java.io;
using java.util;
using pelvabex.util;
namespace pelvabex.io 
{
	public class DualUrl : java.lang.ObjectJava
	{
		#region state
		public string mLocalPath;
		public string mRemotePath;
		#endregion state
		#region constructor
		public DualUrl(string localPath,string remotePath):base() {
			mLocalPath=localPath;
			mRemotePath=remotePath;
		}
		#endregion 
		#region methods
		public virtual string getLocalPath() {
			return  mLocalPath;
		}
		public virtual string getRemotePath() {
			return  mRemotePath;
		}
		#endregion 
	}
}
